/*
 * Evaluates one operating point of a subcritical refrigerant cycle by linking a compressor,
 * condenser, expansion valve and evaporator through shared refrigerant points and running them in
 * circuit order. GetCompressor builds the compressor from the injected resolver, with a vapor
 * point at the high pressure as its discharge side. Run resolves the other three components from
 * that compressor's outlet and the points in the system conditions. It stops with the compressor's
 * error if the compressor fails. Otherwise it runs the rest and gathers each component's results
 * and the derived capacities into a new CompressorSystemOutput.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.SystemComponents;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.Compressor;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.Condensers;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.Evaporators;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.ExpansionValves;
using Tordalio.Selection.Platform.Utils;
using Domain.Models.BriroLixEntities;
using Domain.Results;
using Tordalio.FluidData.RefrigerantPoint;

namespace Tordalio.Selection.Platform.Systems;

public class BasicSystem<TCompressor, TIn> : ICompressorRefrigerantSystem<TIn, CompressorSystemOutput>
    where TCompressor : ICompressor<TIn, CompressorSystemOutput>
    where TIn : CompressorSystemInput
{
    private readonly ProductRefrigerant _productRefrigerant;
    private readonly CompressorResolver<TCompressor, TIn> _compressorResolver;
    private readonly CondenserResolver _condenserResolver;
    private readonly EvaporatorResolver _evaporatorResolver;
    private readonly ExpansionValveResolver _expansionValveResolver;
    private readonly IFluidData _fluidData;

    public BasicSystem(
        ProductRefrigerant productRefrigerant,
        CompressorResolver<TCompressor, TIn> compressorResolver,
        CondenserResolver condenserResolver,
        EvaporatorResolver evaporatorResolver,
        ExpansionValveResolver expansionValveResolver,
        IFluidData fluidData)
    {
        _productRefrigerant = productRefrigerant;
        _compressorResolver = compressorResolver;
        _condenserResolver = condenserResolver;
        _evaporatorResolver = evaporatorResolver;
        _expansionValveResolver = expansionValveResolver;
        _fluidData = fluidData;
    }

    public ProductRefrigerant ProductRefrigerant => _productRefrigerant;

    /// <summary>
    /// A new condensing point is built on each call, so each compressor returned gets its own point
    /// pinned to systemConditions.HighPressure, alongside the conditions' compressor inlet point.
    /// </summary>
    public ICompressor<TIn, CompressorSystemOutput> GetCompressor(Abstractions.SystemConditions.ISystemConditions systemConditions)
    {
        RefrigerantPoint condensingPoint = new(new VaporFluidFunctions(_fluidData));
        condensingPoint.SetPressureBoundaryCondition(systemConditions.HighPressure);

        return _compressorResolver(
            _productRefrigerant,
            _fluidData,
            systemConditions.CompressorInlet,
            condensingPoint);
    }

    public async Task<Result<CompressorSystemOutput>> Run(TIn input)
    {
        // This two-phase point at the low pressure serves as both the expansion valve outlet and
        // the evaporator inlet, joining those two components.
        RefrigerantPoint validCondenserOutlet = new(new TwoPhaseFluidFunctions(_fluidData));
        validCondenserOutlet.SetPressureBoundaryCondition(input.SystemConditions.LowPressure);

        ICompressor<TIn, CompressorSystemOutput> compressor = this.GetCompressor(input.SystemConditions);
        // The condenser's inlet is the compressor's outlet object, and the conditions'
        // CondenserOutlet also feeds the expansion valve, so the four components form one chain of
        // points.
        ICondenser condenser = _condenserResolver(compressor.Outlet, input.SystemConditions.CondenserOutlet);
        IExpansionValve expansionValve = _expansionValveResolver(input.SystemConditions.CondenserOutlet, validCondenserOutlet);
        IEvaporator evaporator = _evaporatorResolver(validCondenserOutlet, input.SystemConditions.CompressorInlet);

        // The compressor runs first, and its failure is passed on with its original error; the
        // downstream components run only after it succeeds.
        Result compressorResult = await compressor.Run(input);
        if (compressorResult.IsFailure)
        {
            return Result.Failure<CompressorSystemOutput>(compressorResult.Error);
        }

        // Circuit order follows the refrigerant: condenser, then valve, then evaporator with the
        // requested UsefulSuperheat.
        condenser.Run();
        expansionValve.Run();
        evaporator.Run(input.SystemConditions.UsefulSuperheat);

        CompressorSystemOutput output = WriteOutput(input, compressor, condenser, evaporator);

        return Result.Success(output);
    }

    private static CompressorSystemOutput WriteOutput(
        TIn input,
        ICompressor<TIn, CompressorSystemOutput> compressor,
        ICondenser condenser,
        IEvaporator evaporator)
    {
        CompressorSystemOutput output = new();

        // The three assignments below come after these component writes, so they override anything
        // the components put in the same properties.
        compressor.WriteOutput(output);
        condenser.WriteOutput(output);
        evaporator.WriteOutput(output);

        double condenserCapacity = condenser.Capacity - (compressor.PowerConsumption * RadiationConstants.DefaultFactor);
        // Mass flow times the enthalpy rise across the evaporator, e.g. 0.05 × (410000 − 260000) =
        // 7500; the condenser figure above subtracts compressor power scaled by the radiation
        // factor.
        double evaporatingCapacity = compressor.Inlet.MassFlow * (compressor.Inlet.Enthalpy - evaporator.Inlet.Enthalpy);

        output.CondenserCapacityWithRadiation = condenserCapacity;
        output.EvaporatingCapacity = evaporatingCapacity;
        output.OperatingMode = input.SystemConfig.OperatingMode;

        return output;
    }
}
