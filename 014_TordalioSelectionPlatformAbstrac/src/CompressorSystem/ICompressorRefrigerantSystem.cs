/*
 * Extends the basic run contract with the product refrigerant the system was built for and a way
 * to pick a compressor for given system conditions, keeping the same input and output type
 * parameters.
 */
using Tordalio.Selection.Platform.Abstractions.SystemComponents.Compressor;
using Tordalio.Selection.Platform.Abstractions.SystemConditions;
using Domain.Models.BriroLixEntities;

namespace Tordalio.Selection.Platform.Abstractions.CompressorSystem;

public interface ICompressorRefrigerantSystem<TIn, TOutput> : IRefrigerantSystem<TIn, TOutput>
    where TIn : IRefrigerantSystemInput
    where TOutput : IRefrigerantSystemOutput
{
    ProductRefrigerant ProductRefrigerant { get; }

    ICompressor<TIn, TOutput> GetCompressor(ISystemConditions systemConditions);
}
