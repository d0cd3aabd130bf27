/*
 * Simulates a liquid-injection compressor cycle in one pass without iteration: the compressor runs
 * first, then condenser, pipe splitter, expansion valve and evaporator, linked by shared
 * refrigerant point objects. The pipe splitter divides the condenser outlet between the liquid
 * line to the expansion valve and the compressor's liquid injection inlet. WriteOutput gathers
 * each component's results and adds radiation-corrected condenser capacity and evaporating
 * capacity.
 */
using System.Threading.Tasks;
using Tordalio.FluidData.RefrigerantPoint;
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.SystemComponents;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.Compressor;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.Condensers;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.PipeSplitter;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.Evaporators;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.ExpansionValves;
using Tordalio.Selection.Platform.Abstractions.SystemConditions;
using Tordalio.Selection.Platform.CS.Compressor;
using Tordalio.Selection.Platform.Utils;
using Domain.Models.BriroLixEntities;
using Domain.Results;

namespace Tordalio.Selection.Platform.CS.Systems;

public class LIBaseSystem(
    ProductRefrigerant productRefrigerant,
    CompressorResolver<LiquidInjectionCompressor, CompressorSystemInput> compressorResolver,
    CondenserResolver condenserResolver,
    EvaporatorResolver evaporatorResolver,
    ExpansionValveResolver expansionValveResolver,
    PipeSplitterResolver pipeSplitterResolver,
    IFluidData fluidData
)
    :
        ICompressorRefrigerantSystem<CompressorSystemInput, CompressorSystemOutput>
{
    public ProductRefrigerant ProductRefrigerant { get; } = productRefrigerant;
    /// <summary>
    /// Builds a discharge point fixed at the high pressure and a two-phase point given no boundary
    /// condition here, and passes both with the suction point to the resolver.
    /// </summary>
    public ICompressor<CompressorSystemInput, CompressorSystemOutput> GetCompressor(ISystemConditions systemConditions)
    {
        var highPressurePoint = new RefrigerantPoint(new VaporFluidFunctions(fluidData));
        highPressurePoint.SetPressureBoundaryCondition(systemConditions.HighPressure);
        var highPressureTemperaturePoint = new RefrigerantPoint(new TwoPhaseFluidFunctions(fluidData));
        return compressorResolver(ProductRefrigerant, fluidData, systemConditions.CompressorInlet, highPressurePoint, highPressureTemperaturePoint);
    }

    public async Task<Result<CompressorSystemOutput>> Run(
        CompressorSystemInput input
    )
    {
        var twoPhasePoint = new RefrigerantPoint(new TwoPhaseFluidFunctions(fluidData));
        twoPhasePoint.SetPressureBoundaryCondition(input.SystemConditions.LowPressure);
        var liquidPoint = new RefrigerantPoint(new LiquidFluidFunctions(fluidData));
        var compressor = (LiquidInjectionCompressor)GetCompressor(input.SystemConditions);
        var condenser = condenserResolver(compressor.Outlet, input.SystemConditions.CondenserOutlet);
        // The evaporator's outlet is the compressor's own suction point.
        var evaporator = evaporatorResolver(twoPhasePoint, compressor.Inlet);
        var expansionValve = expansionValveResolver(liquidPoint, twoPhasePoint);
        var pipeSplitter = pipeSplitterResolver(input.SystemConditions.CondenserOutlet, liquidPoint, compressor.LiquidInjectionInlet);

        // The compressor runs before the condenser because the condenser reads its outlet; a
        // compressor failure ends Run with that error.
        var result = await compressor.Run(input);
        if (result.IsFailure)
        {
            return result.Error!;
        }

        condenser.Run();
        // The liquid point is written by the pipe splitter and read by the expansion valve, so the
        // splitter must run first.
        pipeSplitter.Run();
        expansionValve.Run();
        evaporator.Run(input.SystemConditions.UsefulSuperheat);

        var output = WriteOutput(input, compressor, condenser, evaporator);
        return Result.Success(output);
    }

    private static CompressorSystemOutput WriteOutput(CompressorSystemInput input, ICompressor<CompressorSystemInput, CompressorSystemOutput> compressor, ICondenser condenser, IEvaporator evaporator)
    {
        var output = new CompressorSystemOutput();

        compressor.WriteOutput(output);
        condenser.WriteOutput(output);
        evaporator.WriteOutput(output);

        // Subtracts compressor power times RadiationConstants.DefaultFactor from the condenser
        // capacity.
        var condenserCapacityWithRadiation = condenser.Capacity - compressor.PowerConsumption * RadiationConstants.DefaultFactor;
        // Suction mass flow times the enthalpy rise from evaporator inlet to compressor inlet,
        // e.g. 0.3 × 160,000 = 48,000.
        var evaporatingCapacity = compressor.Inlet.MassFlow * (compressor.Inlet.Enthalpy - evaporator.Inlet.Enthalpy);
        output.CondenserCapacityWithRadiation = condenserCapacityWithRadiation;
        output.EvaporatingCapacity = evaporatingCapacity;
        output.Frequency = input.FrequencyInverter.Frequency;
        output.OperatingMode = input.SystemConfig.OperatingMode;

        return output;
    }
}
