/*
 * Describes a compressor that wraps a base compressor of the same input and output types, set at
 * initialization, and also exposes its economizer inlet point.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.Compressor;

namespace Tordalio.Selection.Platform.CS.Compressor;

public interface IEcoCompressor<TIn, TOut, TBaseCompressor> : ICompressor<TIn, TOut>
    where TIn : IRefrigerantSystemInput
    where TOut : IRefrigerantSystemOutput
    where TBaseCompressor : ICompressor<TIn, TOut>
{
    IRefrigerantPoint EcoInlet { get; }

    TBaseCompressor BaseCompressor { get; init; }
}
