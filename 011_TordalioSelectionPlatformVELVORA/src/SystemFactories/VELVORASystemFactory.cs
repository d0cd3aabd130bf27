/*
 * Turns a VELVORA API request into compressor system objects. GetSystem builds either a
 * transcritical circuit with a gas cooler or a basic circuit with a condenser, and hands each
 * system resolver delegates that create components for the refrigerant points they receive.
 * MapSystemInputs separately expands one request into per-pair system inputs. The factory holds no
 * fields, so the two methods share no state.
 */
using Tordalio.FluidData.RefrigerantPoint;
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.SystemComponents;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.Condensers;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.Evaporators;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.ExpansionValves;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.GasCoolers;
using Tordalio.Selection.Platform.Abstractions.SystemFactories;
using Tordalio.Selection.Platform.VELVORA.Compressor;
using Tordalio.Selection.Platform.VELVORA.Inputs;
using Tordalio.Selection.Platform.Systems;
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Tordalio.Selection.Platform.SystemComponents.Condensers;
using Tordalio.Selection.Platform.SystemComponents.ExpansionValves;
using Tordalio.Selection.Platform.SystemComponents.Evaporators;
using Tordalio.Selection.Platform.SystemComponents.GasCoolers;

namespace Tordalio.Selection.Platform.SystemFactories;

/// <summary>
/// An VELVORA product always gets the basic four-component circuit, with no economizer or additional
/// cooling choice. In the transcritical operating mode the condenser is a gas cooler and the
/// compressor the transcritical one, matching the transcritical system conditions that mode gets.
/// </summary>
public class VELVORASystemFactory : ISystemFactory<VELVORAApiInput, CompressorSystemInput>
{
    public ICompressorRefrigerantSystem<CompressorSystemInput, CompressorSystemOutput> GetSystem(VELVORAApiInput input, ProductRefrigerant productRefrigerant, IFluidData fluidData)
    {
        // Only TRANSCRITICAL reaches this branch; every other OperatingMode value falls through to
        // the basic circuit below.
        if (input.SystemConfig.OperatingMode == OperatingMode.TRANSCRITICAL)
        {
            return new BasicTranscriticalSystem<VELVORATranscriticalCompressor>(
                productRefrigerant,
                TranscriticalCompressorResolver,
                GasCoolerResolver,
                EvaporatorResolver,
                ExpansionValveResolver,
                fluidData);
        }

        // The resolvers passed here are local functions declared after this return. That is legal
        // because a local function is in scope throughout its enclosing block.
        return new BasicSystem<VELVORACompressor, CompressorSystemInput>(
            productRefrigerant,
            CompressorResolver,
            CondenserResolver,
            EvaporatorResolver,
            ExpansionValveResolver,
            fluidData);
        
        // The extra port is accepted only to match the resolver signature. VELVORACompressor reads and
        // writes the shared points directly.
        VELVORACompressor CompressorResolver(
            ProductRefrigerant productRefrigerant, 
            IFluidData fluidData, 
            IRefrigerantPoint inlet,
            IRefrigerantPoint outlet,
            IRefrigerantPoint? additionalPort = null
            )
        {
            return new VELVORACompressor(productRefrigerant, inlet, outlet);
        }

        // Unlike CompressorResolver, this resolver passes the fluid data on to the compressor it
        // builds.
        VELVORATranscriticalCompressor TranscriticalCompressorResolver(
            ProductRefrigerant productRefrigerant,
            IFluidData fluidData,
            IRefrigerantPoint inlet,
            IRefrigerantPoint outlet,
            IRefrigerantPoint? additionalPort = null
            )
        {
            return new VELVORATranscriticalCompressor(productRefrigerant, fluidData, inlet, outlet);
        }

        ICondenser CondenserResolver(IRefrigerantPoint inlet, IRefrigerantPoint outlet)
        {
            return new Condenser(inlet, outlet);
        }

        // Takes the condenser's place in the transcritical circuit, with the same two-point
        // signature.
        IGasCooler GasCoolerResolver(IRefrigerantPoint inlet, IRefrigerantPoint outlet)
        {
            return new GasCooler(inlet, outlet);
        }

        IExpansionValve ExpansionValveResolver(IRefrigerantPoint inlet, IRefrigerantPoint outlet)
        {
            return new ExpansionValve(inlet, outlet);
        }

        // Uses the fluidData parameter of GetSystem, captured by the closure, because the
        // evaporator resolver signature has no fluid data.
        IEvaporator EvaporatorResolver(IRefrigerantPoint inlet, IRefrigerantPoint outlet)
        {
            return new Evaporator(inlet, outlet, fluidData);
        }
        
    }

    /// <summary>
    /// One system input per condition/mode pair, all sharing the request's data; the first user
    /// operating point goes with each.
    /// </summary>
    public IEnumerable<CompressorSystemInput> MapSystemInputs(VELVORAApiInput apiInput, SystemConditionsOperatingMode[] conditionsAndModes)
    {
        // FirstOrDefault gives the type's default when the request has no operating points. That
        // default then goes into every mapped input instead of an exception being thrown.
        var userOperatingPoint = apiInput.OperatingPoints.FirstOrDefault();

        // Select runs lazily: inputs are built only when the result is enumerated, and each
        // enumeration creates new objects. The with expression copies SystemConfig with only
        // OperatingMode replaced, so the request's own config stays unchanged. Two pairs therefore
        // yield two inputs that differ only in conditions and mode.
        return conditionsAndModes.Select(cm => new CompressorSystemInput
        {
            Refrigerant = apiInput.RefrigerantData,
            ElectricGrid = apiInput.ElectricGrid,
            CompressorData = apiInput.CompressorData,
            FrequencyInverter = apiInput.FrequencyInverterConfig,
            Settings = apiInput.Settings,
            SystemConditions = cm.Conditions,
            SystemConfig = apiInput.SystemConfig with { OperatingMode = cm.Mode },
            UserOperatingPoint = userOperatingPoint
        });
    }
}
