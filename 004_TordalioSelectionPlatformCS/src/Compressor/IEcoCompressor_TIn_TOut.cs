/*
 * Declares a compressor that takes a second, economiser inlet point beside its suction inlet, and
 * carries a CSCompressor through BaseCompressor, which can be set only at initialisation.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.SystemComponents;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.Compressor;

namespace Tordalio.Selection.Platform.CS.Compressor;

public interface IEcoCompressor<TIn, TOut> : ICompressor<TIn,TOut>, IComponent
    where TIn : IRefrigerantSystemInput
    where TOut : IRefrigerantSystemOutput
{
    IRefrigerantPoint EcoInlet { get; }
    CSCompressor BaseCompressor { get; init; }
}
