/*
 * Builds a compressor refrigerant system, fixed to the CompressorSystemInput/Output pair, from an
 * APIinput subtype, a product and fluid data.
 */
using Tordalio.Selection.Platform.Inputs;
using Domain.Models.BriroLixEntities;
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.FluidData;

namespace Tordalio.Selection.Platform.SystemFactories
{
    public interface ISystemFactory<TInput> 
        where TInput : APIinput
    {
        ICompressorRefrigerantSystem<CompressorSystemInput, CompressorSystemOutput> GetSystem(
            TInput input, Product product, IFluidData fluidData);
    }
}
