/*
 * Builds the refrigerant-cycle system model for a compressor selection, and expands one API
 * request into one system input per operating condition. GetSystem defines local resolver
 * functions that construct condensers, evaporators, expansion valves, pipe splitters, subcoolers
 * and compressor variants. It then passes these factories to a system class chosen from the
 * operating mode, the product series code and the additional cooling mode. Several resolvers read
 * the captured request, such as the inverter type and the maximum outlet temperature, so each
 * built system carries that request's settings. MapSystemInputs is independent of GetSystem and
 * only copies request data.
 */
using Tordalio.FluidData.RefrigerantPoint;
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.SystemFactories;
using Tordalio.Selection.Platform.CS.Compressor;
using Tordalio.Selection.Platform.CS.Inputs;
using Tordalio.Selection.Platform.CS.Systems;
using Tordalio.Selection.Platform.Systems;
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Tordalio.Selection.Platform.CS.SystemFactories; 
using Tordalio.Selection.Platform.Abstractions.SystemComponents;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.Condensers;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.ExpansionValves;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.PipeSplitter;
using Tordalio.Selection.Platform.SystemComponents.Condensers;
using Tordalio.Selection.Platform.SystemComponents.ExpansionValves;
using Tordalio.Selection.Platform.SystemComponents.PipeSplitter;
using Tordalio.Selection.Platform.SystemComponents.Evaporators;
using Tordalio.Selection.Platform.SystemComponents.AdditionalHeatExchangers;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.Evaporators;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.AdditionalHeatExchangers;
namespace Tordalio.Selection.Platform.CS.SystemFactories;

public class CSSystemFactory : ISystemFactory<CSApiInput, CompressorSystemInput>
{
    public ICompressorRefrigerantSystem<CompressorSystemInput, CompressorSystemOutput> GetSystem(CSApiInput input,
        ProductRefrigerant productRefrigerant,
        IFluidData fluidData)
    {
        // Operating mode from the system configuration. ECO leads to an economizer system, and any
        // other mode leads to a choice by additional cooling mode.
        var systemConfig = input.SystemConfig.OperatingMode;
        var additionalCoolingMode = input.OperatingConditions.AdditionalCoolingMode;
        
        ICondenser condenserResolver(IRefrigerantPoint inlet, IRefrigerantPoint outlet) =>
            new Condenser(inlet, outlet);

        IExpansionValve expansionValveResolver(IRefrigerantPoint inlet, IRefrigerantPoint outlet) =>
            new ExpansionValve(inlet, outlet);

        IPipeSplitter pipeSplitterResolver(IRefrigerantPoint inlet, IRefrigerantPoint outlet,
            IRefrigerantPoint outletToCompressor) =>
            new LIPipeSplitter(inlet, outlet, outletToCompressor);

        // Economizer compressor for the CSH2013 series. The inner CSCompressor works on new vapor
        // points that copy the suction pressure and temperature but only the discharge pressure.
        // The system's own inlet, outlet and economizer inlet go to the wrapper.
        EcoCompressorCSH1 ecoCSH1CompressorResolver(ProductRefrigerant x, IFluidData data, IRefrigerantPoint inlet,
            IRefrigerantPoint outlet, IRefrigerantPoint ecoInlet)
        {
            var compressorInlet = new RefrigerantPoint(new VaporFluidFunctions(data));
            compressorInlet.SetPressureBoundaryCondition(inlet.Pressure);
            compressorInlet.SetTemperatureBoundaryCondition(inlet.Temperature);
            var compressorOutlet = new RefrigerantPoint(new VaporFluidFunctions(data));
            compressorOutlet.SetPressureBoundaryCondition(outlet.Pressure);
            var compressor = new CSCompressor(x, compressorInlet, compressorOutlet);
            return new EcoCompressorCSH1(x, compressor, data, inlet, outlet,
                ecoInlet);
        }

        // Built the same way as the CSH2013 resolver and used for the CS2019 and CSW105-2018
        // series. Unlike that resolver, this wrapper is not given the product refrigerant.
        EcoCompressorCSH3_CSW ecoCSH3CompressorResolver(ProductRefrigerant x, IFluidData data, IRefrigerantPoint inlet,
            IRefrigerantPoint outlet, IRefrigerantPoint ecoInlet)
        {
            var compressorInlet = new RefrigerantPoint(new VaporFluidFunctions(data));
            compressorInlet.SetPressureBoundaryCondition(inlet.Pressure);
            compressorInlet.SetTemperatureBoundaryCondition(inlet.Temperature);
            var compressorOutlet = new RefrigerantPoint(new VaporFluidFunctions(data));
            compressorOutlet.SetPressureBoundaryCondition(outlet.Pressure);
            var compressor = new CSCompressor(x, compressorInlet, compressorOutlet);
            return new EcoCompressorCSH3_CSW(compressor, data, inlet, outlet,
                ecoInlet);
        }

        // Economizer compressor for CSV2019, built like the other two but with a CSVCompressor as
        // the inner model.
        EcoCompressorCSV ecoCSVCompressorResolver(ProductRefrigerant x, IFluidData data, IRefrigerantPoint inlet,
            IRefrigerantPoint outlet, IRefrigerantPoint ecoInlet)
        {
            var compressorInlet = new RefrigerantPoint(new VaporFluidFunctions(data));
            compressorInlet.SetPressureBoundaryCondition(inlet.Pressure);
            compressorInlet.SetTemperatureBoundaryCondition(inlet.Temperature);
            var compressorOutlet = new RefrigerantPoint(new VaporFluidFunctions(data));
            compressorOutlet.SetPressureBoundaryCondition(outlet.Pressure);
            var compressor = new CSVCompressor(x, compressorInlet, compressorOutlet);
            return new EcoCompressorCSV(compressor, data, inlet, outlet, ecoInlet);
        }

        // DeltaTSubcoolerOutTDewEco uses the caller's temperature difference, Auto always uses 10,
        // and Disabled throws because no subcooler exists in that mode. Every other mode gets the
        // composition without a temperature difference.
        ISubCooler subcoolerResolver(EcoMode ecoMode, double temperatureDifference, IRefrigerantPoint inletFromCondenser,
            IRefrigerantPoint outletToExpansionValve, IRefrigerantPoint outletToCompressor)
        {
            return ecoMode switch
            {
                EcoMode.DeltaTSubcoolerOutTDewEco => new EcoSubCoolerCompositionTemperatureDifference(
                    inletFromCondenser, outletToExpansionValve, outletToCompressor, temperatureDifference),
                EcoMode.Auto => new EcoSubCoolerCompositionTemperatureDifference(
                    inletFromCondenser, outletToExpansionValve, outletToCompressor, 10),
                EcoMode.Disabled=> throw new InvalidOperationException("SubcoolerResolver called with Disabled EcoMode"),
                _ => new EcoSubCoolerComposition(inletFromCondenser, outletToExpansionValve,
                    outletToCompressor)
            };
        }

        // The switch below either yields a system or throws, so null! only silences the nullable
        // warning and the method never returns null.
        ICompressorRefrigerantSystem<CompressorSystemInput, CompressorSystemOutput> system = null!;

        // Base compressor for the non-economizer systems, also reused by the liquid-injection and
        // oil-cooler resolvers. The outlet point is a new vapor point that copies only the
        // discharge pressure. The additional inlet port parameter is not passed on here.
        CSCompressor compressorResolver(ProductRefrigerant productRefrigerant,
            IFluidData fluidData,
            IRefrigerantPoint inlet,
            IRefrigerantPoint outlet,
            IRefrigerantPoint additionalInletPort = null!
        ) {
            var outletRefrigerant = new RefrigerantPoint(new VaporFluidFunctions(fluidData));
            outletRefrigerant.SetPressureBoundaryCondition(outlet.Pressure);
            CSCompressor csCompressor;
            // For example, inverter type WITHOUT gives a plain CSCompressor. Any other inverter
            // type gives a CSVCompressor, which this variable of type CSCompressor accepts.
            if (input.FrequencyInverterConfig.Type == FrequencyInverterType.WITHOUT)
            {
                csCompressor = new CSCompressor(productRefrigerant, inlet, outletRefrigerant);
            }
            else
            {
                csCompressor = new CSVCompressor(productRefrigerant, inlet, outletRefrigerant);
            }
            return csCompressor;
        }        
        
        LiquidInjectionCompressor liquidInjectionCompressorResolver(ProductRefrigerant productRefrigerant,
            IFluidData fluidData,
            IRefrigerantPoint inlet,
            IRefrigerantPoint outlet,
            IRefrigerantPoint additionalInletPort = null!
        )
        {
            // The base compressor is built without the injection port. The port goes only to the
            // wrapper below, which also receives the request's maximum outlet temperature.
            var csCompressor = compressorResolver(productRefrigerant, fluidData, inlet, outlet, null);

            return new LiquidInjectionCompressor(productRefrigerant, csCompressor,
                input.OperatingConditions.MaxOutletTemperature,
                inlet, outlet,
                additionalInletPort);
        }        
        
        // Wraps the base compressor for oil cooling with the maximum outlet temperature. The
        // additional inlet port is accepted but not handed to the wrapper.
        OilCoolerCompressor oilCoolerCompressorResolver(ProductRefrigerant productRefrigerant,
            IFluidData fluidData,
            IRefrigerantPoint inlet,
            IRefrigerantPoint outlet,
            IRefrigerantPoint additionalInletPort = null!)
        {
            var csCompressor = compressorResolver(productRefrigerant, fluidData, inlet, outlet);

            return new OilCoolerCompressor(productRefrigerant, csCompressor,
                input.OperatingConditions.MaxOutletTemperature,
                inlet, outlet);
        }
        
        // Uses the fluidData captured from GetSystem rather than a parameter.
        IEvaporator evaporatorResolver(IRefrigerantPoint inlet, IRefrigerantPoint outlet) =>
            new Evaporator(inlet, outlet, fluidData);

        // The product's series code string selects the economizer compressor model. It matters
        // only when the mode is ECO.
        var series = productRefrigerant.Product.SeriesCode;
        // The guarded ECO arms are tested in order, so the unguarded ECO arm catches only series
        // not listed above. For example, ECO with "CSV2019" builds EcoSystem<EcoCompressorCSV,
        // CSVCompressor>, while ECO with any unlisted series throws NotImplementedException.
        // Non-ECO modes switch on the additional cooling mode.
        system = systemConfig switch
        {
            OperatingMode.ECO when series is "CSH2013" =>
                new EcoSystem<EcoCompressorCSH1, CSCompressor>(productRefrigerant,
                    ecoCSH1CompressorResolver,
                    condenserResolver, evaporatorResolver,
                    expansionValveResolver, subcoolerResolver,
                    fluidData, input.OperatingConditions.AdditionalCoolingMode),
            OperatingMode.ECO when series is "CS2019" or "CSW105-2018" =>
                new EcoSystem<EcoCompressorCSH3_CSW, CSCompressor>(
                    productRefrigerant,
                    ecoCSH3CompressorResolver,
                    condenserResolver, evaporatorResolver, expansionValveResolver, subcoolerResolver,
                    fluidData, input.OperatingConditions.AdditionalCoolingMode),
            OperatingMode.ECO when series is "CSV2019" =>
                new EcoSystem<EcoCompressorCSV, CSVCompressor>(productRefrigerant,
                    ecoCSVCompressorResolver,
                    condenserResolver, evaporatorResolver, expansionValveResolver, subcoolerResolver

                    , fluidData, input.OperatingConditions.AdditionalCoolingMode),
            OperatingMode.ECO =>
                throw new NotImplementedException("Economizer system only implemented for this compressor series"),
            _ => additionalCoolingMode switch
            {
                AdditionalCoolingMode.LiquidInjection =>
                    new LIBaseSystem(productRefrigerant,
                        liquidInjectionCompressorResolver,
                        condenserResolver, evaporatorResolver,
                        expansionValveResolver, pipeSplitterResolver,
                        fluidData),
                AdditionalCoolingMode.OilCooling =>
                    new BasicSystem<OilCoolerCompressor,CompressorSystemInput>(productRefrigerant,
                        oilCoolerCompressorResolver,
                        condenserResolver, evaporatorResolver,
                        expansionValveResolver,
                        fluidData),
                _ => new CSAutoSystem(productRefrigerant,
                    compressorResolver,
                    liquidInjectionCompressorResolver,
                    oilCoolerCompressorResolver,
                    condenserResolver, evaporatorResolver,
                    expansionValveResolver, pipeSplitterResolver,
                    input.OperatingConditions.MaxOutletTemperature,
                    fluidData)
            },
        };
        return system;
    }

    /// <summary>
    /// Produces one CompressorSystemInput per condition and mode pair. For example, three pairs
    /// give three inputs that share the request's refrigerant, grid, compressor, inverter and
    /// settings objects. Select is deferred, so new input objects are created each time the result
    /// is enumerated.
    /// </summary>
    public IEnumerable<CompressorSystemInput> MapSystemInputs(CSApiInput apiInput,
        SystemConditionsOperatingMode[] conditionsAndModes)
    {
        // Only the first operating point is used. With no operating points this is null despite
        // the null-forgiving operator.
        var userOperatingPoint = apiInput.OperatingPoints.FirstOrDefault()!;
        return conditionsAndModes.Select(cm => new CompressorSystemInput()
            {
                Refrigerant = apiInput.RefrigerantData,
                ElectricGrid = apiInput.ElectricGrid,
                CompressorData = apiInput.CompressorData,
                FrequencyInverter = apiInput.FrequencyInverterConfig,
                Settings = apiInput.Settings,
                SystemConditions = cm.Conditions,
                SystemConfig = apiInput.SystemConfig with
                {
                    OperatingMode = cm.Mode
                },
                UserOperatingPoint = userOperatingPoint
            }
        );
    }
}
