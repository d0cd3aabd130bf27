/*
 * Evaluates a transcritical cycle, in which a gas cooler takes the place of the condenser, and
 * searches for the high-side pressure that gives the best COP. Run rejects conditions that are not
 * TranscriticalSystemConditions and hands CalculateSystem to GoldenSectionOptimizer as a COP
 * objective. It then calls CalculateSystem once more, at either the optimum or the caller's
 * pressure. Candidate inputs are record copies in which only HighPressure changes. CalculateSystem
 * fails when the compressor fails or when the evaporating capacity is under 50 W, and the
 * optimiser scores either failure as negative infinity.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.SystemComponents;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.Compressor;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.Evaporators;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.ExpansionValves;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.GasCoolers;
using Tordalio.Selection.Platform.SystemConditions;
using Tordalio.Selection.Platform.Utils;
using Domain.Exceptions;
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Domain.Results;
using Tordalio.FluidData.RefrigerantPoint;

namespace Tordalio.Selection.Platform.Systems;

/// <summary>
/// Basic transcritical refrigerant system, <see cref="ICompressorRefrigerantSystem{TIn,TOut}"/>-conformant.
///
/// Mirrors the structure of <see cref="BasicSystem{TCompressor, TIn}"/> - lazy compressor
/// resolution by systemConditions, then evaluate by Run. Run() first searches the optimum
/// high pressure with a golden-section optimiser (<see cref="GoldenSectionOptimizer"/>); when
/// <see cref="TranscriticalSystemConditions.OptimizeHighPressure"/> is true, the pipeline is
/// then run at the optimum pressure, otherwise at the caller's high pressure.
/// </summary>
public class BasicTranscriticalSystem<T>
    : ICompressorRefrigerantSystem<CompressorSystemInput, CompressorSystemOutput>
    where T : ICompressor<CompressorSystemInput, CompressorSystemOutput>
{
    private readonly ProductRefrigerant _productRefrigerant;
    private readonly CompressorResolver<T, CompressorSystemInput> _compressorResolver;
    private readonly GasCoolerResolver _gasCoolerResolver;
    private readonly EvaporatorResolver _evaporatorResolver;
    private readonly ExpansionValveResolver _expansionValveResolver;
    private readonly IFluidData _fluidData;

    private const double DefaultLowerBoundPa = 7.5e6; // 75 bar
    private const double DefaultUpperBoundPa = 1.30e7; // 130 bar
    /// <summary>
    /// The optimiser converts this to 0.1 × 100000 = 10000 Pa; across the 5.5e6 Pa range each step
    /// keeps 0.618 of the interval, so about 14 golden-section steps reach it.
    /// </summary>
    private const double PressureToleranceBar = 0.1;
    /// <summary>
    /// This limit also counts the four slope probes and the two starting points, so the loop can
    /// add at most 24 evaluations. With the tolerance above, a full search ends after about 20
    /// evaluations.
    /// </summary>
    private const int MaxOptimiserEvaluations = 30;
    /// <summary>
    /// Any result with less evaporating capacity than this is turned into a failure by
    /// CalculateSystem.
    /// </summary>
    private const double MinEvaporatingCapacityWatts = 50.0;

    public BasicTranscriticalSystem(
        ProductRefrigerant productRefrigerant,
        CompressorResolver<T, CompressorSystemInput> compressorResolver,
        GasCoolerResolver gasCoolerResolver,
        EvaporatorResolver evaporatorResolver,
        ExpansionValveResolver expansionValveResolver,
        IFluidData fluidData)
    {
        _productRefrigerant = productRefrigerant;
        _compressorResolver = compressorResolver;
        _gasCoolerResolver = gasCoolerResolver;
        _evaporatorResolver = evaporatorResolver;
        _expansionValveResolver = expansionValveResolver;
        _fluidData = fluidData;
    }

    public ProductRefrigerant ProductRefrigerant => _productRefrigerant;

    public ICompressor<CompressorSystemInput, CompressorSystemOutput> GetCompressor(
        Abstractions.SystemConditions.ISystemConditions systemConditions)
    {
        RefrigerantPoint condensingPoint = new(new FullRangeFluidFunctions(_fluidData));
        condensingPoint.SetPressureBoundaryCondition(systemConditions.HighPressure);

        return _compressorResolver(
            _productRefrigerant,
            _fluidData,
            systemConditions.CompressorInlet,
            condensingPoint);
    }

    public async Task<Result<CompressorSystemOutput>> Run(CompressorSystemInput input)
    {
        // The pattern match checks the type and also binds transcritical, which is later read for
        // OptimizeHighPressure. Other condition types throw instead of returning a failed Result.
        if (input.SystemConditions is not TranscriticalSystemConditions transcritical)
        {
            throw new InvalidOperationException(
                "BasicTranscriticalSystem requires TranscriticalSystemConditions.");
        }

        // The search runs even when OptimizeHighPressure is false, so each Run costs the
        // optimiser's evaluations plus one final CalculateSystem.
        double optimumPressurePa = await this.FindOptimumPressure(input);

        CompressorSystemInput effectiveInput = transcritical.OptimizeHighPressure
            ? CreateInputWithOptimumHighPressure(input, optimumPressurePa)
            : input;

        Result<CompressorSystemOutput> result = await this.CalculateSystem(effectiveInput);
        if (result.IsSuccess)
        {
            // The optimum is recorded whether or not the final run used it, so with the flag off
            // it sits next to results computed at the caller's pressure.
            result.Value.OptimumHighPressure = optimumPressurePa;
        }

        return result;
    }

    private async Task<double> FindOptimumPressure(CompressorSystemInput input)
    {
        return await GoldenSectionOptimizer.FindOptimalPressure(
            objective: async candidateHighPressurePa =>
            {
                CompressorSystemInput candidateInput = CreateInputWithOptimumHighPressure(
                    input,
                    candidateHighPressurePa);

                Result<CompressorSystemOutput> result = await this.CalculateSystem(candidateInput);
                if (result.IsFailure)
                {
                    // A failed candidate scores negative infinity, so the maximiser steers away
                    // from it without aborting the search.
                    return double.NegativeInfinity;
                }

                return result.Value.COP;
            },
            lowerBoundPa: DefaultLowerBoundPa,
            upperBoundPa: DefaultUpperBoundPa,
            toleranceBar: PressureToleranceBar,
            maxEvaluations: MaxOptimiserEvaluations);
    }

    private static CompressorSystemInput CreateInputWithOptimumHighPressure(
        CompressorSystemInput input,
        double highPressure)
    {
        // The cast throws for other condition types, but every caller passes input that has
        // already been through Run's type check.
        TranscriticalSystemConditions currentConditions = (TranscriticalSystemConditions)input.SystemConditions;
        TranscriticalSystemConditions optimizedConditions = currentConditions with
        {
            HighPressure = highPressure
        };

        return input with
        {
            SystemConditions = optimizedConditions
        };
    }

    internal async Task<Result<CompressorSystemOutput>> CalculateSystem(CompressorSystemInput input)
    {
        // This two-phase point at the low pressure is the expansion valve outlet and the
        // evaporator inlet.
        RefrigerantPoint compressorInlet = new(new TwoPhaseFluidFunctions(_fluidData));
        compressorInlet.SetPressureBoundaryCondition(input.SystemConditions.LowPressure);

        RefrigerantPoint validGasCoolerOutlet = new(new FullRangeFluidFunctions(_fluidData));
        // The gas cooler outlet is fixed by the CondenserOutlet temperature at the candidate high
        // pressure, so its state follows each pressure the optimiser tries. BasicSystem, by
        // contrast, passes the conditions' outlet point through as it is.
        validGasCoolerOutlet.UpdateByTemperatureAndPressure(
            input.SystemConditions.CondenserOutlet.Temperature,
            input.SystemConditions.HighPressure);

        ICompressor<CompressorSystemInput, CompressorSystemOutput> compressor = this.GetCompressor(input.SystemConditions);
        IGasCooler gasCooler = _gasCoolerResolver(compressor.Outlet, validGasCoolerOutlet);
        IExpansionValve expansionValve = _expansionValveResolver(validGasCoolerOutlet, compressorInlet);
        IEvaporator evaporator = _evaporatorResolver(compressorInlet, input.SystemConditions.CompressorInlet);

        // A compressor failure is returned unchanged, and the optimiser objective scores it as
        // negative infinity.
        Result compressorResult = await compressor.Run(input);
        if (compressorResult.IsFailure)
        {
            return Result.Failure<CompressorSystemOutput>(compressorResult.Error);
        }

        gasCooler.Run();
        expansionValve.Run();
        evaporator.Run(input.SystemConditions.UsefulSuperheat);

        CompressorSystemOutput output = WriteOutput(input, compressor, gasCooler, evaporator);

        // Translate too-small evaporating capacity into a NoCalculationPossibleError so that the
        // golden-section objective treats it the same as other failures (returns -Infinity).
        if (!(output.EvaporatingCapacity >= MinEvaporatingCapacityWatts))
        {
            // The negated >= form also rejects a NaN capacity, because every comparison with NaN
            // is false. For example, 30 fails and 50 passes.
            return Result.Failure<CompressorSystemOutput>(new NoCalculationPossibleError());
        }

        return Result.Success(output);
    }

    private static CompressorSystemOutput WriteOutput(
        CompressorSystemInput input,
        ICompressor<CompressorSystemInput, CompressorSystemOutput> compressor,
        IGasCooler gasCooler,
        IEvaporator evaporator)
    {
        CompressorSystemOutput output = new();

        compressor.WriteOutput(output);
        gasCooler.WriteOutput(output);
        evaporator.WriteOutput(output);

        // Assigned after the component writes, so these override them. For example, 0.04 × (430000
        // − 280000) = 6000 evaporating capacity, and with 2000 power the COP is 3.
        double condenserCapacity = gasCooler.Capacity - (compressor.PowerConsumption * RadiationConstants.DefaultFactor);
        double evaporatingCapacity = compressor.Inlet.MassFlow
            * (compressor.Inlet.Enthalpy - evaporator.Inlet.Enthalpy);

        output.CondenserCapacityWithRadiation = condenserCapacity;
        output.EvaporatingCapacity = evaporatingCapacity;
        // Zero or negative power yields COP 0 instead of a division, so such a point still
        // succeeds but ranks low in the search.
        output.COP = compressor.PowerConsumption > 0
            ? evaporatingCapacity / compressor.PowerConsumption
            : 0;
        output.Frequency = input.FrequencyInverter.Frequency;
        // The mode is set to transcritical here rather than copied from input.SystemConfig as in
        // BasicSystem.
        output.OperatingMode = OperatingMode.TRANSCRITICAL;

        return output;
    }
}
