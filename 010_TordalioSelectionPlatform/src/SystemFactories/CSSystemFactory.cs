/*
 * Builds the compressor refrigerant system for a CS product from the API input, choosing the
 * circuit type from the system design and the additional cooling mode. Each system receives
 * resolver delegates rather than built components: a resolver is handed the refrigerant points a
 * component connects and returns that component. Most resolvers are local functions that capture
 * the request input and fluid data. The economizer compressor and subcooler resolvers are private
 * methods that use only their arguments.
 */
using Tordalio.FluidData;
using Tordalio.FluidData.RefrigerantPoint;
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.CS;
using Tordalio.Selection.Platform.Systems;
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Tordalio.Selection.Platform.SystemComponents;
using Tordalio.Selection.Platform.SystemComponents.Compressor;
using Tordalio.Selection.Platform.SystemComponents.Condensers;
using Tordalio.Selection.Platform.SystemComponents.ExpansionValves;
using Tordalio.Selection.Platform.SystemComponents.Evaporators;
using Tordalio.Selection.Platform.SystemComponents.PipeSplitter;
using Tordalio.Selection.Platform.SystemComponents.AdditionalHeatExchangers;
using System;

namespace Tordalio.Selection.Platform.SystemFactories;

public class CSSystemFactory : ISystemFactory<CSApiInput>
{
    public ICompressorRefrigerantSystem<CompressorSystemInput, CompressorSystemOutput> GetSystem(CSApiInput input, Product product,
        IFluidData fluidData)
    {

        // The economizer design is checked before the cooling mode switch, so it takes precedence
        // over any AdditionalCoolingMode. Only the one series code below is accepted; any other
        // product throws NotImplementedException.
        if (input.SystemConfig.SystemDesign == SystemDesign.EconomizerSystem)
        {
            if (product.SeriesCode != "CSH2013")
                throw new NotImplementedException("Economizer system only implemented for CSHxxx1 series");
            
            return new EcoSystemCSH1<EcoCompressorCSH1>(
                product,
                EcoCompressorCSH1Resolver,
                CondenserResolver,
                EvaporatorResolver,
                ExpansionValveResolver,
                SubCoolerResolver,
                fluidData);
        }

        // Without an economizer, the cooling mode picks the circuit. Liquid injection adds a pipe
        // splitter, and oil cooler gets the basic four-resolver circuit. Every other mode gets the
        // automatic system, which receives all three compressor resolvers plus the maximum outlet
        // temperature.
        switch (input.OperatingConditions.AdditionalCoolingMode)
        {
            case AdditionalCoolingMode.LiquidInjection:
                return new LIBaseSystem(
                    product,
                    LICompressorResolver,
                    CondenserResolver,
                    EvaporatorResolver,
                    ExpansionValveResolver,
                    PipeSplitterResolver,
                    fluidData);
            case AdditionalCoolingMode.OilCooler:
                return new BasicSystem<OilCoolerCompressor>(
                    product,
                    OCCompressorResolver,
                    CondenserResolver,
                    EvaporatorResolver,
                    ExpansionValveResolver,
                    fluidData);
            default:
                return new CSAutoSystem(
                    product,
                    CSCompressorResolver,
                    LICompressorResolver,
                    OCCompressorResolver,
                    CondenserResolver,
                    EvaporatorResolver,
                    ExpansionValveResolver,
                    PipeSplitterResolver,
                    input.OperatingConditions.MaxOutletTemperature,
                    fluidData);
        }
        

        // Wraps the compressor from CSCompressorResolver in a liquid injection compressor. The
        // wrapper gets the caller's outlet, the optional additional inlet port and the captured
        // maximum outlet temperature.
        LiquidInjectionCompressor LICompressorResolver(Product product, IFluidData fluidData, IRefrigerantPoint inlet, IRefrigerantPoint outlet, IRefrigerantPoint? additionalInletPort = null)
        {
            RefrigerantPoint.RefrigerantPoint outletCompressor = new(new VaporFluidFunctions(fluidData));
            outletCompressor.SetPressureBoundaryCondition(outlet.Pressure);
            CSCompressor compressor = CSCompressorResolver(product, fluidData, inlet, outlet);
            
            return new LiquidInjectionCompressor(
                product,
                compressor,
                input.OperatingConditions.MaxOutletTemperature,
                inlet,
                outlet,
                additionalInletPort
            );
        }

        ICondenser CondenserResolver(IRefrigerantPoint inlet, IRefrigerantPoint outlet)
        {
            return new Condenser(inlet, outlet);
        }

        IExpansionValve ExpansionValveResolver(IRefrigerantPoint inlet, IRefrigerantPoint outlet)
        {
            return new ExpansionValve(inlet, outlet);
        }

        IPipeSplitter PipeSplitterResolver(IRefrigerantPoint inlet, IRefrigerantPoint outlet, IRefrigerantPoint outletToCompressor)
        {
            return new LIPipeSplitter(inlet, outlet, outletToCompressor);
        }

        // Uses the fluidData captured from GetSystem, since the evaporator resolver signature
        // carries none.
        IEvaporator EvaporatorResolver(IRefrigerantPoint inlet, IRefrigerantPoint outlet)
        {
            return new Evaporator(inlet, outlet, fluidData);
        }

        // Builds the compressor on a new vapour point that carries only the outlet's pressure as a
        // boundary condition, not on the passed outlet point itself.
        CSCompressor CSCompressorResolver(
            Product product, 
            IFluidData fluidData, 
            IRefrigerantPoint inlet, 
            IRefrigerantPoint outlet, 
            IRefrigerantPoint? additionalInletPort = null)
        {
            RefrigerantPoint.RefrigerantPoint outletCompressor = new(new VaporFluidFunctions(fluidData));
            outletCompressor.SetPressureBoundaryCondition(outlet.Pressure);

            CSCompressor compressor;
            // Any inverter type other than None selects CSVCompressor, which the CSCompressor
            // variable can hold because it derives from CSCompressor.
            if (input.FrequencyInverterConfig.Type == FrequencyInverterType.None)
            {
                compressor = new CSCompressor(product, inlet, outletCompressor);
            }
            else
            {
                compressor = new CSVCompressor(product, inlet, outletCompressor);
            }

            return compressor;
        }

        // Works like the liquid injection resolver, but the oil cooler wrapper gets no additional
        // inlet port.
        OilCoolerCompressor OCCompressorResolver(
            Product product, 
            IFluidData fluidData, 
            IRefrigerantPoint inlet, 
            IRefrigerantPoint outlet, 
            IRefrigerantPoint? additionalInletPort = null)
        {
            RefrigerantPoint.RefrigerantPoint outletCompressor = new(new VaporFluidFunctions(fluidData));
            outletCompressor.SetPressureBoundaryCondition(outlet.Pressure);
            CSCompressor compressor = CSCompressorResolver(product, fluidData, inlet, outlet);

            return new OilCoolerCompressor(
                product,
                compressor,
                input.OperatingConditions.MaxOutletTemperature,
                inlet,
                outlet
            );
        }
    }
    
    /// <summary>
    /// Always wraps a plain CSCompressor, whatever the inverter setting, since this method does not
    /// read the request input. The first point given to the inner compressor copies the system
    /// inlet's pressure and temperature. The second copies only the system outlet's pressure. The
    /// wrapper gets the real inlet, outlet and economizer inlet.
    /// </summary>
    private EcoCompressorCSH1 EcoCompressorCSH1Resolver(Product product, IFluidData fluidData, IRefrigerantPoint inlet, IRefrigerantPoint outlet, IRefrigerantPoint ecoInlet)
    {
        RefrigerantPoint.RefrigerantPoint outletCompressor = new(new VaporFluidFunctions(fluidData));
        outletCompressor.SetPressureBoundaryCondition(inlet.Pressure);
        outletCompressor.SetTemperatureBoundaryCondition(inlet.Temperature);
        
        RefrigerantPoint.RefrigerantPoint inletCompressor = new(new VaporFluidFunctions(fluidData));
        inletCompressor.SetPressureBoundaryCondition(outlet.Pressure);
        
        CSCompressor compressor = new CSCompressor(product, outletCompressor, inletCompressor);
        
        return new EcoCompressorCSH1(product, compressor, fluidData, inlet, outlet, ecoInlet);
    }
    
    /// <summary>
    /// Minimum degrees of economization passes the given temperature difference on, while maximum
    /// refrigeration capacity replaces it with a fixed 10, so 5 in gives 10. Disabled throws, and
    /// any other mode gets the composition without a difference.
    /// </summary>
    private ISubCooler SubCoolerResolver(EcoMode ecoMode, double temperatureDifference, IRefrigerantPoint inletFromCondenser, IRefrigerantPoint outletToExpansionValve, IRefrigerantPoint outletToCompressor)
    {
        return ecoMode switch
        {
            EcoMode.MinimumDegreesOfEconomization => new EcoSubCoolerCompositionTemperatureDifference(inletFromCondenser, outletToExpansionValve, outletToCompressor, temperatureDifference),
            EcoMode.MaximumRefrigerationCapacity => new EcoSubCoolerCompositionTemperatureDifference(inletFromCondenser, outletToExpansionValve, outletToCompressor, 10),
            EcoMode.Disabled => throw new InvalidOperationException($"SubcoolerResolver called with {nameof(EcoMode.Disabled)} EcoMode"),
            _ => new EcoSubCoolerComposition(inletFromCondenser, outletToExpansionValve, outletToCompressor)
        };
    }
}
