/*
 * Contract for a compressor model that computes its output asynchronously from a system input and
 * may fail.
 */
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.Results;
using Domain.Models.BriroLixEntities;

namespace Tordalio.Selection.Platform.Compressor
{
    public interface ICompressor<in TIn> where TIn : IRefrigerantSystemInput
    {
        Product Product { get; }
        Task<Result<CompressorOutput>> Run(TIn inputs);
    }
}
