/*
 * Extends the generic refrigerant system contract with the product being modelled and a way to get
 * a compressor for given system conditions.
 */
using Tordalio.Selection.Platform.Results;
using Tordalio.Selection.Platform.SystemComponents.Compressor;
using Domain.Models.BriroLixEntities;

namespace Tordalio.Selection.Platform.CompressorSystem
{
    public interface ICompressorRefrigerantSystem<TIn, TOutput> : IRefrigerantSystem<TIn, TOutput>
        where TIn : IRefrigerantSystemInput
        where TOutput : IRefrigerantSystemOutput
    {
        Product Product { get; }
        ICompressor<TIn, TOutput> GetCompressor(SystemConditions systemConditions);
    }
}
