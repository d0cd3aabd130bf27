/*
 * Declares a factory that builds a compressor refrigerant system over CompressorSystemInput and
 * CompressorSystemOutput from an input whose type is constrained to APIinput, a product
 * refrigerant and fluid data.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.Inputs;
using Domain.Models.BriroLixEntities;

namespace Tordalio.Selection.Platform.Abstractions.SystemFactories;
public interface ISystemFactory<TInput> where TInput : APIinput
{
    ICompressorRefrigerantSystem<CompressorSystemInput, CompressorSystemOutput> GetSystem(TInput input, ProductRefrigerant productRefrigerant, IFluidData fluidData);
}
