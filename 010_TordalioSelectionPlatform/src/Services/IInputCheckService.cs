/*
 * Validates at two levels: API inputs against an array of products, and compiled compressor system
 * inputs against operating conditions for one product. Both checks are asynchronous and return the
 * non-generic Result.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.Inputs;
using Tordalio.Selection.Platform.Results;
using Domain.Models.BriroLixEntities;

namespace Tordalio.Selection.Platform.Services
{
    public interface IInputCheckService
    {
        Task<Tordalio.Selection.Platform.Results.Result> ValidateInputs(Product[] products, APIinput apiInputs);
        Task<Result> ValidateCompiledInputs(IEnumerable<CompressorSystemInput> compressorsSystemInputs, OperatingConditions operatingConditions, Product product);
    }
}
