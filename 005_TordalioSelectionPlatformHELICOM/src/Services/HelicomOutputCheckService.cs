/*
 * Output validation for HELICOM that accepts every calculated output, returning a completed
 * success whatever the product, input or output.
 */
using Domain.Models.BriroLixEntities;
using Domain.Results;
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.Pipeline;

namespace Tordalio.Selection.Platform.HELICOM.Services;

public class HelicomOutputCheckService : IOutputCheckService
{
    public Task<Result> ValidateOutputs(ProductRefrigerant productRefrigerant, CompressorSystemInput input, CompressorSystemOutput output)
    {
        return Task.FromResult(Result.Success());
    }
}
