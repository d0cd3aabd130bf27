/*
 * Runs a system asynchronously on one input, returning failures as Result values.
 */
using Domain.Results;

namespace Tordalio.Selection.Platform.Abstractions.CompressorSystem;

public interface IRefrigerantSystem<TIn, TOutput>
    where TIn : IRefrigerantSystemInput
    where TOutput : IRefrigerantSystemOutput
{
    Task<Result<TOutput>> Run(TIn input);
}
