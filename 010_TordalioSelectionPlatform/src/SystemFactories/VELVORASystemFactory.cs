using Tordalio.FluidData;
using Tordalio.FluidData.RefrigerantPoint;
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.VELVORA.Inputs;
using Tordalio.Selection.Platform.Systems;
using Domain.Models.BriroLixEntities;
using Tordalio.Selection.Platform.SystemComponents;
using Tordalio.Selection.Platform.SystemComponents.Compressor;
using Tordalio.Selection.Platform.SystemComponents.Condensers;
using Tordalio.Selection.Platform.SystemComponents.ExpansionValves;
using Tordalio.Selection.Platform.SystemComponents.Evaporators;

namespace Tordalio.Selection.Platform.SystemFactories;

/// <summary>
/// An VELVORA product always gets the basic four-component circuit, with no economizer or additional
/// cooling choice.
/// </summary>
public class VELVORASystemFactory : ISystemFactory<VELVORAApiInput>
{
    public ICompressorRefrigerantSystem<CompressorSystemInput, CompressorSystemOutput> GetSystem(VELVORAApiInput input, Product product, IFluidData fluidData)
    {
        return new BasicSystem<VELVORACompressor>(
            product,
            CompressorResolver,
            CondenserResolver,
            EvaporatorResolver,
            ExpansionValveResolver,
            fluidData);
        
        // The extra port is accepted only to match the resolver signature. VELVORACompressor reads and
        // writes the shared points directly.
        VELVORACompressor CompressorResolver(
            Product product, 
            IFluidData fluidData, 
            IRefrigerantPoint inlet,
            IRefrigerantPoint outlet,
            IRefrigerantPoint? additionalPort = null
            )
        {
            return new VELVORACompressor(product, inlet, outlet);
        }

        ICondenser CondenserResolver(IRefrigerantPoint inlet, IRefrigerantPoint outlet)
        {
            return new Condenser(inlet, outlet);
        }

        IExpansionValve ExpansionValveResolver(IRefrigerantPoint inlet, IRefrigerantPoint outlet)
        {
            return new ExpansionValve(inlet, outlet);
        }

        IEvaporator EvaporatorResolver(IRefrigerantPoint inlet, IRefrigerantPoint outlet)
        {
            // Only the evaporator takes fluid data, since it has to evaluate a point at the useful
            // superheat.
            return new Evaporator(inlet, outlet, fluidData);
        }
        
    }
}
