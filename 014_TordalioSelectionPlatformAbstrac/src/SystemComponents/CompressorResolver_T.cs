/*
 * Defines a delegate that builds a compressor of type T from refrigerant data and refrigerant
 * points.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.Compressor;
using Domain.Models.BriroLixEntities;

namespace Tordalio.Selection.Platform.Abstractions.SystemComponents;

/// <summary>
/// additionalInletPort defaults to null, so single-inlet callers can omit it; T must be a
/// compressor over CompressorSystemInput and CompressorSystemOutput.
/// </summary>
public delegate T CompressorResolver<T>(ProductRefrigerant productRefrigerant, IFluidData fluidData, IRefrigerantPoint inlet, IRefrigerantPoint outlet, IRefrigerantPoint? additionalInletPort = null) where T : ICompressor<CompressorSystemInput, CompressorSystemOutput>;
