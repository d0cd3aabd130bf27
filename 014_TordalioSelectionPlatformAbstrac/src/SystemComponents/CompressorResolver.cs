/*
 * Delegate that builds a compressor for a product refrigerant from fluid data and inlet and outlet
 * points; the extra inlet port is optional and defaults to null, so callers invoking it may omit
 * that argument.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.Compressor;
using Domain.Models.BriroLixEntities;

namespace Tordalio.Selection.Platform.Abstractions.SystemComponents;

public delegate TCompressor CompressorResolver<TCompressor, TIn>(
    ProductRefrigerant productRefrigerant,
    IFluidData fluidData,
    IRefrigerantPoint inlet,
    IRefrigerantPoint outlet,
    IRefrigerantPoint? additionalInletPort = null
)
    where TCompressor : ICompressor<TIn, CompressorSystemOutput>
    where TIn : CompressorSystemInput;
