/*
 * Solves a refrigerant cycle in which the compressor also takes an economiser flow at an
 * intermediate pressure, by searching for the economiser mass flow that balances the compressor's
 * mass flows. Run builds refrigerant points and hands them to the resolver-built compressor,
 * condenser, subcooler module, expansion valve and evaporator, so neighbouring components read and
 * write the same point objects. SolveSystem first finds an upper bound for the economiser flow by
 * stepping down from half the base suction flow. It then applies Brent root finding to the
 * mass-balance residual between zero and that bound. After a final pass at the root, WriteOutput
 * collects component results and derives capacities from that state.
 */
using Tordalio.FluidData;
using Tordalio.FluidData.RefrigerantPoint;
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.Results;
using Tordalio.Selection.Platform.SystemComponents;
using Tordalio.Selection.Platform.SystemComponents.AdditionalHeatExchangers;
using Tordalio.Selection.Platform.SystemComponents.Compressor;
using Tordalio.Selection.Platform.SystemComponents.Condensers;
using Tordalio.Selection.Platform.SystemComponents.Evaporators;
using Tordalio.Selection.Platform.SystemComponents.ExpansionValves;
using PlatformDomain = Domain.Models.BriroLixEntities;

namespace Tordalio.Selection.Platform.Systems;

/// <summary>
/// Economiser System Core for CSH1
/// </summary>
/// <remarks>
/// Creates a newinstance of economiser System Core, used by CSH1 Compressor in Eco Mode
/// </remarks>
/// <param name="product">The subtype specific product information.</param>
/// <param name="compressorResolver">The compressor resolver.</param>
/// <param name="condenserResolver">The condenser resolver.</param>
/// <param name="evaporatorResolver">The evaporator resolver.</param>
/// <param name="expansionValveResolver">The expansion valve resolver.</param>
/// <param name="subCoolerResolver">The subcooler resolver or module.</param>
/// <param name="fluidData">The fluid data calculator.</param>
public class EcoSystemCSH1<T>(
    PlatformDomain.Product product,
    CompressorResolver<T> compressorResolver,
    CondenserResolver condenserResolver,
    EvaporatorResolver evaporatorResolver,
    ExpansionValveResolver expansionValveResolver,
    SubCoolerResolver subCoolerResolver,
    IFluidData fluidData) : ICompressorRefrigerantSystem<CompressorSystemInput, CompressorSystemOutput>
where T : ICompressor<CompressorSystemInput, CompressorSystemOutput>
{
    /// <summary>
    /// Absolute tolerance given to the Brent solver for the mass-balance residual; together with
    /// maxIterations it limits the economiser flow search.
    /// </summary>
    private const double dMassEquationTolerance = 1e-06;
    private const int maxIterations = 1000;

    /// <summary>
    /// Constructor arguments are kept as readonly fields, and the resolvers are called again on
    /// every Run to build that run's components.
    /// </summary>
    private readonly PlatformDomain.Product ecoSystemProduct = product;
    private readonly CompressorResolver<T> compressorInitializer = compressorResolver;
    private readonly CondenserResolver condenserInitializer = condenserResolver;
    private readonly EvaporatorResolver evaporatorInitializer = evaporatorResolver;
    private readonly ExpansionValveResolver expansionValveInitializer = expansionValveResolver;
    private readonly SubCoolerResolver subCoolerInitializer = subCoolerResolver;
    private readonly IFluidData calculator = fluidData;

    /// <summary>
    /// Chosen power/alternative product of the unit.
    /// </summary>
    /// <value>Product instance.</value>
    public PlatformDomain.Product Product => ecoSystemProduct;

    /// <summary>
    /// Initializes base compressor of the EcoSystemCSH1.
    /// </summary>
    /// <param name="systemConditions">Conditions for compressor initialization.</param>
    /// <returns>An intialized compressor.</returns>
    public ICompressor<CompressorSystemInput, CompressorSystemOutput> GetCompressor(
        SystemConditions systemConditions)
    {
        // The discharge point is pinned to the high-side pressure before the compressor is built.
        var compressorOutlet = new RefrigerantPoint(
            new VaporFluidFunctions(calculator));
        compressorOutlet.SetPressureBoundaryCondition(systemConditions.HighPressure);

        var ecoConnection = new RefrigerantPoint(
            new VaporFluidFunctions(calculator));
        // The starting guess for the economiser port is the mean of high and low pressure, with a
        // superheating of 10 at that pressure; for example, pressures of 20 and 4 give 12.
        var avgPressure = (systemConditions.HighPressure + systemConditions.LowPressure) / 2;
        ecoConnection.UpdateByPressureAndSuperheating(avgPressure, 10);

        return compressorInitializer(
            Product, calculator, systemConditions.CompressorInlet, compressorOutlet, ecoConnection);
    }

    /// <summary>
    /// Runs the EcoSystemCSH1, starting with initialization.
    /// </summary>
    /// <param name="input">A specfic condition provided by the user.</param>
    /// <returns>An error or output of type CompressorSystemOutput.</returns>
    public async Task<Result<CompressorSystemOutput>> Run(CompressorSystemInput input)
    {
        var expansionValveOutlet = new RefrigerantPoint(
            new TwoPhaseFluidFunctions(calculator));
        expansionValveOutlet.SetPressureBoundaryCondition(input.SystemConditions.LowPressure);

        // The direct cast requires the resolver to return an EcoCompressorCSH1; any other
        // ICompressor type throws InvalidCastException here.
        var ecoCompressor = (EcoCompressorCSH1)GetCompressor(input.SystemConditions);

        var condenser = condenserInitializer(
            ecoCompressor.Outlet, input.SystemConditions.CondenserOutlet);

        // The subcooler module connects the condenser outlet to both the compressor's economiser
        // inlet and the liquid line towards the expansion valve; EcoMode and
        // EcoTemperatureDifference come straight from the conditions.
        var ecoSubCoolerModule = subCoolerInitializer(
            input.SystemConditions.EcoMode,
            input.SystemConditions.EcoTemperatureDifference,
            input.SystemConditions.CondenserOutlet,
            input.SystemConditions.SubcoolerOutlet,
            ecoCompressor.EcoInlet);

        var expansionValve = expansionValveInitializer(
            ecoSubCoolerModule.OutletToExpansionValve, expansionValveOutlet);

        // The evaporator outlet is the input's CompressorInlet, the same point given to the
        // compressor in GetCompressor, which closes the loop.
        var evaporator = evaporatorInitializer(
            expansionValveOutlet, input.SystemConditions.CompressorInlet);

        SetIterationStartingConditions(input, ecoCompressor);

        // A solver failure becomes the run's error, so no output is written unless the mass
        // balance was solved.
        var result = await SolveSystem(
            input, ecoCompressor, condenser, ecoSubCoolerModule, expansionValve, evaporator);
        if (result.IsFailure)
        {
            return result.Error;
        }

        return Result.Success(WriteOutput(
            input, ecoCompressor, condenser, ecoSubCoolerModule, evaporator));
    }

    /// <summary>
    /// Resets the economiser inlet to the midpoint pressure guess, so each trial starts from the
    /// same state and not from the one the previous trial left behind.
    /// </summary>
    private static void SetIterationStartingConditions(
        CompressorSystemInput input, EcoCompressorCSH1 ecoCompressor)
    {
        var avgPressure = (input.SystemConditions.HighPressure + input.SystemConditions.LowPressure) / 2;
        ecoCompressor.EcoInlet.UpdateByPressureAndSuperheating(avgPressure, 10);
    }

    private static async Task<Result> SolveSystem(
        CompressorSystemInput input,
        EcoCompressorCSH1 ecoCompressor,
        ICondenser condenser,
        ISubCooler ecoSubCoolerModule,
        IExpansionValve expansionValve,
        IEvaporator evaporator)
    {
        // The economiser flow is bracketed between zero and the first value from the downward
        // search for which the cycle evaluates without error.
        double lower = 0;

        var ecoMassFlowUpperBoundsResult = await GetMassFlowUpperBounds();
        if (ecoMassFlowUpperBoundsResult.IsFailure)
        {
            return ecoMassFlowUpperBoundsResult.Error;
        }
        var upper = ecoMassFlowUpperBoundsResult.Value;

        SetIterationStartingConditions(input, ecoCompressor);

        // Brent's method searches for the economiser flow that makes the residual returned by
        // UpdateSystem zero.
        var ecoMassFlowResult = await Utils.Solvers.BrentRootFindingAsync(
            UpdateSystem, lower, upper, dMassEquationTolerance, maxIterations);
        if (ecoMassFlowResult.IsFailure)
        {
            return ecoMassFlowResult.Error;
        }

        // To update pressure in vars
        var finalUpdatResult = await UpdateSystem(ecoMassFlowResult.Value);
        if (finalUpdatResult.IsFailure)
        {
            return finalUpdatResult.Error;
        }

        return Result.Success();

        // Looks for the upper bracket by starting at half the base suction mass flow and lowering
        // the value by a twentieth of that flow until a trial succeeds. With a base flow that
        // stays 2.0, the trials are 1.0, 0.9, 0.8 and so on. If no positive value succeeds, an
        // IterationRangeExceededError is returned.
        async Task<Result<double>> GetMassFlowUpperBounds()
        {
            //Set IHX conditions, so that the max cap can be calculated
            SetIterationStartingConditions(input, ecoCompressor);
            // This first evaluation with zero economiser flow runs the cycle before the base
            // compressor's inlet mass flow is read below.
            await UpdateSystem(0);

            var currentEcoMassFlow = ecoCompressor.BaseCompressor.Inlet.MassFlow * 0.5;

            while (currentEcoMassFlow > 0)
            {
                // An exception during a trial is treated like a failed result, so the value is
                // lowered and the next trial follows.
                try
                {
                    SetIterationStartingConditions(input, ecoCompressor);

                    var result = await UpdateSystem(currentEcoMassFlow);
                    if (result.IsSuccess)
                    {
                        return currentEcoMassFlow;
                    }
                }
                catch
                { }

                currentEcoMassFlow -= ecoCompressor.BaseCompressor.Inlet.MassFlow / 20;
            }

            return new Domain.Exceptions.IterationRangeExceededError();
        }

        // Sets the economiser flow, runs the components in refrigerant-flow order and returns
        // discharge flow minus economiser flow minus suction flow. That residual is zero when the
        // outlet carries exactly the sum of both inlets. A compressor failure returns before any
        // other component runs.
        async Task<Result<double>> UpdateSystem(double ecoMassFlow)
        {
            ecoCompressor.EcoInlet.MassFlow = ecoMassFlow;

            var runResult = await ecoCompressor.Run(input);
            if (runResult.IsFailure)
            {
                return runResult.Error;
            }

            condenser.Run();

            ecoSubCoolerModule.Run();

            expansionValve.Run();

            evaporator.Run(input.SystemConditions);

            return ecoCompressor.Outlet.MassFlow - ecoCompressor.EcoInlet.MassFlow
                    - ecoCompressor.Inlet.MassFlow;
        }
    }

    /// <summary>
    /// The components write their outputs first, so the assignments below take precedence over any
    /// matching properties they set.
    /// </summary>
    private static CompressorSystemOutput WriteOutput(
        CompressorSystemInput input,
        EcoCompressorCSH1 ecoCompressor,
        ICondenser condenser,
        ISubCooler ecoSubCoolerModule,
        IEvaporator evaporator)
    {
        var output = new CompressorSystemOutput();

        ecoCompressor.WriteOutput(output);
        condenser.WriteOutput(output);
        evaporator.WriteOutput(output);

        var cap = condenser.Capacity - ecoCompressor.PowerConsumption * 0.05;

        var evaporatingCapacity = ecoCompressor.Inlet.MassFlow
            * (ecoCompressor.Inlet.Enthalpy - evaporator.Inlet.Enthalpy);

        // Evaporating capacity is the base suction flow times the enthalpy rise from condenser
        // outlet to compressor inlet, plus the subcooler capacity; for example, 0.5 × (400 − 250)
        // + 10 = 85.
        evaporatingCapacity = ecoCompressor.BaseCompressor.Inlet.MassFlow
            * (ecoCompressor.Inlet.Enthalpy - condenser.Outlet.Enthalpy) + ecoSubCoolerModule.Capacity;

        // Condenser capacity adds the full power consumption, so 85 and a power of 20 give 105.
        output.CondenserCapacity = evaporatingCapacity + ecoCompressor.PowerConsumption;

        // The radiation figure counts only 95 % of the power, so the same numbers give 85 + 19 =
        // 104.
        cap = evaporatingCapacity + ecoCompressor.PowerConsumption * 0.95;

        output.EconomiserMassFlow = ecoCompressor.EcoInlet.MassFlow;
        output.EcoPressure = ecoCompressor.EcoInlet.Pressure;
        output.EcoDewTemperature = ecoCompressor.EcoInlet.TDew;
        output.SubcoolerCapacity = ecoSubCoolerModule.Capacity;

        // SubcoolerOutlet may be null, and then the liquid temperature after the subcooler stays
        // unset.
        if (input.SystemConditions.SubcoolerOutlet != null)
        {
            output.LiquidTemperatureAfterSubcooler = input.SystemConditions.SubcoolerOutlet.Temperature;
        }

        output.CondenserCapacityWithRadiation = cap;
        output.EvaporatingCapacity = evaporatingCapacity;
        output.Frequency = input.FrequencyInverter.Frequency;
        output.OperatingMode = input.SystemConfig.OperatingMode;

        return output;
    }
}
