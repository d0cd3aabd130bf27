/*
 * Simulates one pass through a basic refrigerant loop for a product. It wires a compressor,
 * condenser, expansion valve and evaporator together through shared refrigerant point objects,
 * runs them in loop order and gathers their values into one CompressorSystemOutput. The type
 * parameter picks which compressor kind the resolver builds. A compressor failure ends the run
 * before any other component runs.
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

public class BasicSystem<T> : ICompressorRefrigerantSystem<CompressorSystemInput, CompressorSystemOutput>
    where T : ICompressor<CompressorSystemInput, CompressorSystemOutput>
{
    private Product _product;
    private CompressorResolver<T> _compressorResolver;
    private CondenserResolver _condenserResolver;
    private EvaporatorResolver _evaporatorResolver;
    private ExpansionValveResolver _expansionValveResolver;
    private readonly IFluidData _fluidData;

    public BasicSystem(Product product, CompressorResolver<T> compressorResolver,
        CondenserResolver condenserResolver, EvaporatorResolver evaporatorResolver,
        ExpansionValveResolver expansionValveResolver, IFluidData fluidData)
    {
        _product = product;
        _compressorResolver = compressorResolver;
        _condenserResolver = condenserResolver;
        _evaporatorResolver = evaporatorResolver;
        _expansionValveResolver = expansionValveResolver;
        _fluidData = fluidData;
    }

    public Product Product => _product;

    /// <summary>
    /// Resolves the compressor from the suction conditions and a new vapor point fixed at the high
    /// pressure, passed as the resolver's fourth argument; Run builds the condenser from the
    /// compressor's Outlet.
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
        // A single two-phase point at the low pressure serves as both the expansion valve's outlet
        // and the evaporator's inlet, so both components work on the same object.
        var outletPoint = new RefrigerantPoint(new TwoPhaseFluidFunctions(_fluidData));
        outletPoint.SetPressureBoundaryCondition(input.SystemConditions.LowPressure);

        var compressor = GetCompressor(input.SystemConditions);

        var condenser = _condenserResolver(
            compressor.Outlet,
            input.SystemConditions.CondenserOutlet);


        var expansionValve = _expansionValveResolver(
            input.SystemConditions.CondenserOutlet,
            outletPoint);


        var evaporator = _evaporatorResolver(
            outletPoint,
            input.SystemConditions.CompressorInlet);


        // Only the compressor result is checked; the condenser, valve and evaporator then run in
        // flow order.
        var compRes = await compressor.Run(input);
        if (compRes.IsFailure) // polynomial limits are breached
            return Result.Failure<CompressorSystemOutput>(compRes.Error);

        condenser.Run();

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


        // Five percent of compressor power is taken off condenser capacity; for example, capacity
        // 100 and power 20 give 100 - 20 × 0.05 = 99.
        var condenserRadiationRatio = 0.05;
        var condenserCapacityWithRadiation =
            condenser.Capacity - (compressor.PowerConsumption * condenserRadiationRatio);

        // Mass flow times the enthalpy rise from evaporator inlet to compressor inlet; for
        // example, 0.5 × (400 - 250) = 75.
        var evaporatingCapacity = compressor.Inlet.MassFlow * (compressor.Inlet.Enthalpy - evaporator.Inlet.Enthalpy);

        // These assignments come after the components' WriteOutput calls, so they replace any
        // value those calls put in the same properties.
        output.CondenserCapacityWithRadiation = condenserCapacityWithRadiation;
        output.EvaporatingCapacity = evaporatingCapacity;
        output.Frequency = input.FrequencyInverter.Frequency;
        output.OperatingMode = input.SystemConfig.OperatingMode;
        return output;
    }
}
