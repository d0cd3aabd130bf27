/*
 * Evaluates, in one pass without iteration, a cycle in which part of the condensed liquid is split
 * off and injected into the compressor. GetCompressor fixes the discharge point at high pressure
 * and creates a two-phase injection connection for the resolver-built compressor. Run connects the
 * condenser, pipe splitter, expansion valve and evaporator through shared refrigerant points. It
 * runs the compressor first, returns the compressor's error if that run fails, and otherwise runs
 * the remaining components once. WriteOutput gathers component results and adds capacities derived
 * from the compressor inlet and evaporator inlet states.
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
using Tordalio.Selection.Platform.SystemComponents.PipeSplitter;
using PlatformDomain = Domain.Models.BriroLixEntities;

namespace Tordalio.Selection.Platform.Systems;

/// <summary>
/// Liquid Injection Core for all InterCooling support.
/// </summary>
/// <remarks>
/// Creates a newinstance of compressor system core, used by InterCooler Compressor in all compressor types.
/// </remarks>
/// <param name="product">The subtype specific product information.</param>
/// <param name="compressorResolver">The compressor resolver.</param>
/// <param name="condenserResolver">The condenser resolver.</param>
/// <param name="evaporatorResolver">The evaporator resolver.</param>
/// <param name="expansionValveResolver">The expansion valve resolver.</param>
/// <param name="fluidData">Fluid data calculator.</param>
public class LIBaseSystem(
    PlatformDomain.Product product,
    CompressorResolver<LiquidInjectionCompressor> compressorResolver,
    CondenserResolver condenserResolver,
    EvaporatorResolver evaporatorResolver,
    ExpansionValveResolver expansionValveResolver,
    PipeSplitterResolver pipeSplitterResolver,
    IFluidData fluidData) : ICompressorRefrigerantSystem<CompressorSystemInput, CompressorSystemOutput>
{
    /// <summary>
    /// Constructor arguments are kept as readonly fields, and the resolvers are called on every Run
    /// to build that run's components.
    /// </summary>
    private readonly PlatformDomain.Product lIProduct = product;
    private readonly CompressorResolver<LiquidInjectionCompressor> compressorInitializer = compressorResolver;
    private readonly CondenserResolver condenserInitializer = condenserResolver;
    private readonly EvaporatorResolver evaporatorInitializer = evaporatorResolver;
    private readonly ExpansionValveResolver expansionValveInitializer = expansionValveResolver;
    private readonly PipeSplitterResolver pipeSplitterInitializer = pipeSplitterResolver;
    private readonly IFluidData calculator = fluidData;

    /// <summary>
    /// Chosen product of the unit.
    /// </summary>
    /// <value>Product instance.</value>
    public PlatformDomain.Product Product => lIProduct;

    /// <summary>
    /// Initializes the compressor.
    /// </summary>
    /// <param name="systemConditions">The system conditions.</param>
    /// <returns>An Intialized Compressor.</returns>
    public ICompressor<CompressorSystemInput, CompressorSystemOutput> GetCompressor(
        SystemConditions systemConditions)
    {
        // The discharge point is pinned to the high-side pressure before the compressor is built.
        var compressorOutlet = new RefrigerantPoint(
            new VaporFluidFunctions(calculator));
        compressorOutlet.SetPressureBoundaryCondition(systemConditions.HighPressure);

        // The injection connection is passed as the compressor's fifth argument; unlike the
        // discharge point, it gets no pressure boundary condition here.
        var injectionConnection = new RefrigerantPoint(
            new TwoPhaseFluidFunctions(calculator));

        return compressorInitializer(
            Product, calculator, systemConditions.CompressorInlet, compressorOutlet, injectionConnection);
    }

    /// <summary>
    /// Runs the InterCoolerCore or LIBase, starting with initialization.
    /// </summary>
    /// <param name="input">A specfic condition provided by the user.</param>
    /// <returns>An error or output of type CompressorSystemOutput.</returns>
    public async Task<Result<CompressorSystemOutput>> Run(CompressorSystemInput input)
    {
        // Fixed at the low-side pressure, this point is both the expansion valve outlet and the
        // evaporator inlet.
        var expansionValveOutlet = new RefrigerantPoint(
            new TwoPhaseFluidFunctions(calculator));
        expansionValveOutlet.SetPressureBoundaryCondition(input.SystemConditions.LowPressure);

        // Liquid-phase point between the pipe splitter and the expansion valve, with no boundary
        // condition of its own.
        var injectionLine = new RefrigerantPoint(
            new LiquidFluidFunctions(calculator));

        // The direct cast requires the resolver to return a LiquidInjectionCompressor; any other
        // type throws InvalidCastException here.
        var compressor = (LiquidInjectionCompressor)GetCompressor(input.SystemConditions);

        var condenser = condenserInitializer(
            compressor.Outlet, input.SystemConditions.CondenserOutlet);

        // The evaporator outlet is the compressor's own inlet point, so both refer to the same
        // suction state.
        var evaporator = evaporatorInitializer(
            expansionValveOutlet, compressor.Inlet);
        var expansionValve = expansionValveInitializer(
            injectionLine, expansionValveOutlet);

        // The pipe splitter takes the condenser outlet from the conditions and feeds both the
        // injection line and the compressor's liquid injection inlet.
        var pipeSplitter = pipeSplitterInitializer(
            input.SystemConditions.CondenserOutlet,
            injectionLine,
            compressor.LiquidInjectionInlet);

        // The compressor runs first; if it fails, its error is returned before any other component
        // runs.
        var result = await compressor.Run(input);
        if (result.IsFailure)
        {
            return result.Error;
        }

        // The remaining components each run once in flow order, so their states come from a single
        // pass after the compressor result.
        condenser.Run();

        pipeSplitter.Run();

        expansionValve.Run();

        evaporator.Run(input.SystemConditions);

        return Result.Success(
            WriteOutput(input, compressor, condenser, evaporator));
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

        // The radiation figure subtracts 5 % of the power consumption; for example, a condenser
        // capacity of 100 and a power of 20 give 99.
        var cap = condenser.Capacity - compressor.PowerConsumption * 0.05;

        // Evaporating capacity is suction mass flow times the enthalpy difference between
        // compressor inlet and evaporator inlet; for example, 0.5 × (400 − 250) = 75.
        var evaporatingCapacity = compressor.Inlet.MassFlow * (compressor.Inlet.Enthalpy - evaporator.Inlet.Enthalpy);

        output.CondenserCapacityWithRadiation = cap;
        output.EvaporatingCapacity = evaporatingCapacity;
        output.Frequency = input.FrequencyInverter.Frequency;
        output.OperatingMode = input.SystemConfig.OperatingMode;

        return output;
    }
}
