/*
 * Simulates a refrigerant loop with liquid injection. It works like the basic loop, except that a
 * pipe splitter after the condenser divides the condenser outlet into a vapor branch at
 * LiFlashPressure and a cold path that feeds the expansion valve. The components are linked
 * through shared refrigerant point objects, built first and then run in flow order: compressor,
 * condenser, splitter, valve, evaporator. A compressor failure returns before the rest run.
 * Otherwise the output is put together as in the basic loop, with the derived condenser and
 * evaporating capacities.
 */
using Tordalio.FluidData;
using Tordalio.FluidData.RefrigerantPoint;
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.Results;
using Tordalio.Selection.Platform.SystemComponents;
using Tordalio.Selection.Platform.SystemComponents.Compressor;
using Tordalio.Selection.Platform.SystemComponents.Condensers;
using Tordalio.Selection.Platform.SystemComponents.Evaporators;
using Tordalio.Selection.Platform.SystemComponents.ExpansionValves;
using Domain.Models.BriroLixEntities;

namespace Tordalio.Selection.Platform.Systems;

public class LIBaseSystem : ICompressorRefrigerantSystem<CompressorSystemInput, CompressorSystemOutput>
{
    private readonly Product _product;
    private readonly CompressorResolver<LiquidInjectionCompressor> _compressorResolver;
    private readonly CondenserResolver _condenserResolver;
    private readonly EvaporatorResolver _evaporatorResolver;
    private readonly ExpansionValveResolver _expansionValveResolver;
    private readonly PipeSplitterResolver _pipeSplitterResolver;
    private readonly IFluidData _fluidData;

    public LIBaseSystem(
        Product product,
        CompressorResolver<LiquidInjectionCompressor> compressorResolver,
        CondenserResolver condenserResolver,
        EvaporatorResolver evaporatorResolver,
        ExpansionValveResolver expansionValveResolver,
        PipeSplitterResolver pipeSplitterResolver,
        IFluidData fluidData)
    {
        _product = product;
        _compressorResolver = compressorResolver;
        _condenserResolver = condenserResolver;
        _evaporatorResolver = evaporatorResolver;
        _expansionValveResolver = expansionValveResolver;
        _pipeSplitterResolver = pipeSplitterResolver;
        _fluidData = fluidData;
    }

    public Product Product => _product;

    /// <summary>
    /// Resolves the liquid injection compressor from the suction conditions and a vapor point fixed
    /// at the high pressure, in the same way as the other loops.
    /// </summary>
    public ICompressor<CompressorSystemInput, CompressorSystemOutput> GetCompressor(SystemConditions systemConditions)
    {
        var compressorInlet = new RefrigerantPoint(new VaporFluidFunctions(_fluidData));
        compressorInlet.SetPressureBoundaryCondition(systemConditions.HighPressure);
        var compressor = _compressorResolver(
            _product,
            _fluidData,
            systemConditions.CompressorInlet,
            compressorInlet);

        return compressor;
    }

    public async Task<Result<CompressorSystemOutput>> Run(CompressorSystemInput input)
    {
        // This two-phase point at the low pressure is handed to the splitter and also serves as
        // the valve's outlet and the evaporator's inlet, so all three hold the same object.
        var liquidOutletPoint = new RefrigerantPoint(new TwoPhaseFluidFunctions(_fluidData));
        liquidOutletPoint.SetPressureBoundaryCondition(input.SystemConditions.LowPressure);

        // The vapor branch point is fixed at the flash pressure and goes only to the splitter.
        var vaporOutletPoint = new RefrigerantPoint(new VaporFluidFunctions(_fluidData));
        vaporOutletPoint.SetPressureBoundaryCondition(input.SystemConditions.LiFlashPressure);

        var compressor = GetCompressor(input.SystemConditions);
        var condenser = _condenserResolver(
            compressor.Outlet,
            input.SystemConditions.CondenserOutlet);

        var pipeSplitter = _pipeSplitterResolver(input.SystemConditions.CondenserOutlet,
            vaporOutletPoint,
            liquidOutletPoint);

        // The valve starts from the splitter's ColdPathOutlet rather than the condenser outlet,
        // and the run sequence below calls pipeSplitter.Run before expansionValve.Run.
        var expansionValve = _expansionValveResolver(
            pipeSplitter.ColdPathOutlet,
            liquidOutletPoint);

        var evaporator = _evaporatorResolver(
            liquidOutletPoint,
            input.SystemConditions.CompressorInlet);

        // Only the compressor can fail here, and its failure skips every other component.
        var compRes = await compressor.Run(input);
        if (compRes.IsFailure) // polynomial limits are breached
            return Result.Failure<CompressorSystemOutput>(compRes.Error);

        condenser.Run();

        pipeSplitter.Run();

        expansionValve.Run();

        evaporator.Run(input.SystemConditions);

        return Result.Success(WriteOutput(input, compressor, condenser, evaporator));
    }

    private static CompressorSystemOutput WriteOutput(
        CompressorSystemInput input,
        ICompressor<CompressorSystemInput, CompressorSystemOutput> compressor,
        ICondenser condenser,
        IEvaporator evaporator)
    {
        var output = new CompressorSystemOutput();
        compressor.WriteOutput(output);
        condenser.WriteOutput(output);
        evaporator.WriteOutput(output);

        // Same derivation as in the basic loop: capacity 100 and power 20 give 100 - 20 × 0.05 =
        // 99.
        var condenserRadiationRatio = 0.05;
        var condenserCapacityWithRadiation =
            condenser.Capacity - (compressor.PowerConsumption * condenserRadiationRatio);

        // Compressor inlet mass flow times the enthalpy rise from evaporator inlet to compressor
        // inlet; for example, 0.5 × (400 - 250) = 75.
        var evaporatingCapacity = compressor.Inlet.MassFlow * (compressor.Inlet.Enthalpy - evaporator.Inlet.Enthalpy);

        // Set after the components' WriteOutput calls, so these values replace anything those
        // calls wrote to the same properties.
        output.CondenserCapacityWithRadiation = condenserCapacityWithRadiation;
        output.EvaporatingCapacity = evaporatingCapacity;
        output.Frequency = input.FrequencyInverter.Frequency;
        output.OperatingMode = input.SystemConfig.OperatingMode;
        return output;
    }
}
