/*
 * Checks a finished run's output against its input and product refrigerant, reporting only pass or
 * fail through a non-generic Result.
 */
using Domain.Results;
using Domain.Models.BriroLixEntities;
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;

namespace Tordalio.Selection.Platform.Abstractions.Pipeline;

public interface IOutputCheckService
{
    Task<Result> ValidateOutputs(
        ProductRefrigerant productRefrigerant,
        CompressorSystemInput input,
        CompressorSystemOutput output
    );
}
