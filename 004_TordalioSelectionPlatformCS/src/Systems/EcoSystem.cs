/*
 * Simulates an economised compressor cycle (compressor, condenser, sub-cooler module, expansion
 * valve and evaporator) in which components share refrigerant point objects, so one component's
 * outlet is the next one's inlet. Run builds that chain, then SolveSystem searches for the
 * economiser mass flow at which compressor outlet flow equals suction plus economiser flow,
 * re-running every component for each trial value. WriteOutput then collects component results and
 * derives evaporating, condenser and sub-cooler figures, and WriteInjectionPoint adds injection
 * data chosen by cooling mode and product series.
 */
using System;
using System.Threading.Tasks;
using Tordalio.FluidData.RefrigerantPoint;
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.SystemComponents;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.AdditionalHeatExchangers;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.Compressor;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.Condensers;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.Evaporators;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.ExpansionValves;
using Tordalio.Selection.Platform.Abstractions.SystemConditions;
using Tordalio.Selection.Platform.CS.Compressor;
using Tordalio.Selection.Platform.SystemConditions;
using Tordalio.Selection.Platform.Utils;
using Domain.Exceptions;
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Domain.Results;

namespace Tordalio.Selection.Platform.CS.Systems;

/// <summary>
/// The resolvers are delegates that build each component from shared points; additionalCoolingMode
/// is read only by WriteInjectionPoint.
/// </summary>
public class EcoSystem<TEcoCompressor, TBaseCompressor>(
    ProductRefrigerant productRefrigerant,
    CompressorResolver<TEcoCompressor, CompressorSystemInput> compressorResolver,
    CondenserResolver condenserResolver,
    EvaporatorResolver evaporatorResolver,
    ExpansionValveResolver expansionValveResolver,
    SubCoolerResolver subCoolerResolver,
    IFluidData fluidData,
    AdditionalCoolingMode additionalCoolingMode = default
)
    : ICompressorRefrigerantSystem<CompressorSystemInput, CompressorSystemOutput>
    where TEcoCompressor : IEcoCompressor<CompressorSystemInput, CompressorSystemOutput, TBaseCompressor>
    where TBaseCompressor : ICompressor<CompressorSystemInput, CompressorSystemOutput>
{
    public ProductRefrigerant ProductRefrigerant { get; } = productRefrigerant;
    /// <summary>
    /// Builds a discharge point fixed at the high pressure and a power-consumption point at the
    /// mean of high and low pressure with superheating 10, then passes both, with the suction point
    /// from the conditions, to the resolver.
    /// </summary>
    public ICompressor<CompressorSystemInput, CompressorSystemOutput> GetCompressor(ISystemConditions systemConditions)
    {
        var highPressurePoint = new RefrigerantPoint(new VaporFluidFunctions(fluidData));
        highPressurePoint.SetPressureBoundaryCondition(systemConditions.HighPressure);
        var powerConsumptionTemperaturePoint = new RefrigerantPoint(new VaporFluidFunctions(fluidData));
        // For example, high 1,800,000 and low 400,000 give 1,100,000.
        var powerConsumptionPressure = (systemConditions.HighPressure + systemConditions.LowPressure) / 2;
        powerConsumptionTemperaturePoint.UpdateByPressureAndSuperheating(powerConsumptionPressure, 10);
        return compressorResolver(ProductRefrigerant, fluidData, systemConditions.CompressorInlet, highPressurePoint, powerConsumptionTemperaturePoint);
    }

    /// <summary>
    /// Passed to the root finder as the tolerance on the mass-balance residual returned by
    /// UpdateSystem.
    /// </summary>
    private const double DeltaMassEquationTolerance = 0.000001;
    private const int MaxIterations = 1000;
    /// <summary>
    /// Subtracted from the high pressure when the injection point is placed below condensing
    /// pressure; with high pressure 2,000,000 the point is set at 1,800,000.
    /// </summary>
    private const double InjectionPressureBelowCondensing = 200000;

    public async Task<Result<CompressorSystemOutput>> Run(CompressorSystemInput input)
    {
        var twoPhasePoint = new RefrigerantPoint(new TwoPhaseFluidFunctions(fluidData));
        twoPhasePoint.SetPressureBoundaryCondition(input.SystemConditions.LowPressure);

        var ecoCompressor = (TEcoCompressor)GetCompressor(input.SystemConditions);
        var condenser = condenserResolver(ecoCompressor.Outlet, input.SystemConditions.CondenserOutlet);

        // Run requires EcoSystemConditions; any other ISystemConditions makes this cast throw
        // InvalidCastException.
        var ecoSystemConditions = (EcoSystemConditions)input.SystemConditions;
        // The module is given the condenser outlet, the sub-cooler outlet and the compressor's
        // economiser inlet, and its OutletToExpansionValve point becomes the valve's inlet.
        var ecoSubCoolerModule = subCoolerResolver(ecoSystemConditions.EcoMode, ecoSystemConditions.EcoTemperatureDifference,
            input.SystemConditions.CondenserOutlet, ecoSystemConditions.SubcoolerOutlet, ecoCompressor.EcoInlet);

        var expansionValve = expansionValveResolver(ecoSubCoolerModule.OutletToExpansionValve, twoPhasePoint);
        var evaporator = evaporatorResolver(twoPhasePoint, input.SystemConditions.CompressorInlet);

        // WriteOutput reads the component states left by the solve; a failed solve returns its
        // error and no output.
        var solved = await SolveSystem(input, ecoCompressor, condenser, ecoSubCoolerModule, expansionValve, evaporator);
        if (solved.IsFailure)
        {
            return solved.Error!;
        }

        return Result.Success(WriteOutput(input, ecoCompressor, condenser, ecoSubCoolerModule, evaporator));
    }

    /// <summary>
    /// Runs one pass at zero economiser flow so the suction mass flow is known, then bounds the
    /// search for the economiser mass flow between 0 and half that suction flow.
    /// </summary>
    private static async Task<Result> SolveSystem(CompressorSystemInput input, TEcoCompressor ecoCompressor,
        ICondenser condenser, ISubCooler ecoSubCoolerModule, IExpansionValve expansionValve, IEvaporator evaporator)
    {
        var lowestMassflow = 0.0;
        await UpdateSystem(input, ecoCompressor, condenser, ecoSubCoolerModule, expansionValve, evaporator, 0);
        // For example, a suction mass flow of 0.4 gives an upper bound of 0.2.
        var highestMassflow = ecoCompressor.Inlet.MassFlow * 0.5;
        var result = await Solvers.BrentRootFindingAsync(
            ecoMassFlow => UpdateSystem(input, ecoCompressor, condenser, ecoSubCoolerModule, expansionValve, evaporator, ecoMassFlow),
            lowestMassflow,
            highestMassflow,
            DeltaMassEquationTolerance,
            MaxIterations
        );
        if (result.IsFailure)
        {
            return new EcoCalculationFailedError(result.Error);
        }

        return Result.Success();
    }

    /// <summary>
    /// Sets the trial economiser mass flow, runs the compressor, then each component in flow order,
    /// and returns outlet minus economiser minus suction mass flow, which is zero at the solution;
    /// a compressor failure is returned instead of a residual.
    /// </summary>
    private static async Task<Result<double>> UpdateSystem(CompressorSystemInput input, TEcoCompressor ecoCompressor,
        ICondenser condenser, ISubCooler ecoSubCoolerModule, IExpansionValve expansionValve, IEvaporator evaporator, double ecoMassFlow)
    {
        ecoCompressor.EcoInlet.MassFlow = ecoMassFlow;

        var runResult = await ecoCompressor.Run(input);
        if (runResult.IsFailure)
        {
            return runResult.Error!;
        }

        condenser.Run();
        ecoSubCoolerModule.Run();
        expansionValve.Run();
        evaporator.Run(input.SystemConditions.UsefulSuperheat);

        return ecoCompressor.Outlet.MassFlow - ecoCompressor.EcoInlet.MassFlow - ecoCompressor.Inlet.MassFlow;
    }

    private CompressorSystemOutput WriteOutput(
        CompressorSystemInput input,
        TEcoCompressor ecoCompressor,
        ICondenser condenser,
        ISubCooler ecoSubCoolerModule,
        IEvaporator evaporator)
    {
        var output = new CompressorSystemOutput();

        ecoCompressor.WriteOutput(output);
        condenser.WriteOutput(output);
        evaporator.WriteOutput(output);

        // Base compressor suction flow times the enthalpy rise from condenser outlet to compressor
        // inlet, plus sub-cooler capacity; e.g. 0.2 × 150,000 + 5,000 = 35,000.
        var evaporatingCapacity = ecoCompressor.BaseCompressor.Inlet.MassFlow * (ecoCompressor.Inlet.Enthalpy - condenser.Outlet.Enthalpy) + ecoSubCoolerModule.Capacity;
        // Condenser capacity adds all compressor power, while the radiation variant adds only 95 %
        // of it; with power 10,000 these are 45,000 and 44,500.
        output.CondenserCapacity = evaporatingCapacity + ecoCompressor.PowerConsumption;
        var condenserCapacityWithRadiation = evaporatingCapacity + ecoCompressor.PowerConsumption * 0.95;
        output.EconomiserMassFlow = ecoCompressor.EcoInlet.MassFlow;
        output.EcoPressure = ecoCompressor.EcoInlet.Pressure;
        output.EcoDewTemperature = ecoCompressor.EcoInlet.TDew;
        WriteInjectionPoint(input, ecoCompressor, output);
        output.SubcoolerCapacity = ecoSubCoolerModule.Capacity;
        output.LiquidTemperatureAfterSubcooler = ((EcoSystemConditions)input.SystemConditions).SubcoolerOutlet.Temperature;
        output.CondenserCapacityWithRadiation = condenserCapacityWithRadiation;
        output.EvaporatingCapacity = evaporatingCapacity;
        output.Frequency = input.FrequencyInverter.Frequency;
        output.OperatingMode = input.SystemConfig.OperatingMode;

        return output;
    }

    private void WriteInjectionPoint(
        CompressorSystemInput input,
        TEcoCompressor ecoCompressor,
        CompressorSystemOutput output)
    {
        // In Auto mode the liquid-injection fields are not written.
        if (additionalCoolingMode == AdditionalCoolingMode.Auto)
        {
            return;
        }

        if (!ReportsInjectionBelowCondensingPressure(ProductRefrigerant.Product))
        {
            output.LiquidInjectionPressure = ecoCompressor.EcoInlet.Pressure;
            output.LiquidInjectionDewTemperature = ecoCompressor.EcoInlet.TDew;
            output.LiquidInjectionBubbleTemperature = ecoCompressor.EcoInlet.TBubble;
            return;
        }

        var injectionPoint = new RefrigerantPoint(new TwoPhaseFluidFunctions(fluidData));
        injectionPoint.SetPressureBoundaryCondition(input.SystemConditions.HighPressure - InjectionPressureBelowCondensing);

        output.LiquidInjectionPressure = injectionPoint.Pressure;
        output.LiquidInjectionDewTemperature = injectionPoint.TDew;
        output.LiquidInjectionBubbleTemperature = injectionPoint.TBubble;
    }

    /// <summary>
    /// True only for FT or FTC series products whose series code is not CSH2013.
    /// </summary>
    private static bool ReportsInjectionBelowCondensingPressure(Product product)
    {
        var seriesReportsExpectedInjectionPressure = product.Series is Series.FT or Series.FTC;
        return seriesReportsExpectedInjectionPressure && product.SeriesCode != "CSH2013";
    }
}
