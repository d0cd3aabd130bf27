/*
 * Holds what one run of a refrigerant system produced: the input it was given, the inlet and
 * outlet states, and a set of derived quantities. Each derived quantity is a Result that starts as
 * a failure with the same message, so any value the run never assigns reads as a failure rather
 * than a silent zero, and readers must test each Result before using its value.
 */
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Domain.Results;
using Domain.Models.BriroLixEntities;

namespace Tordalio.Selection.Platform.Abstractions.CompressorSystem;

/// <summary>
/// CompressorSystemOutput contains all information after running <see cref="IRefrigerantSystem{TIn, TOutput}.Run"/>.
/// </summary>
public sealed class CompressorSystemOutput : IRefrigerantSystemOutput
{
    /// <summary>
    /// Required and init-only, so the input is fixed when the object is built and can't be swapped
    /// after the run.
    /// </summary>
    public required CompressorSystemInput Input { get; init; }

    /// <summary>
    /// Required at construction but settable later, and wrapped in a Result so a failed state
    /// calculation can be stored in place of a point.
    /// </summary>
    public required Result<IRefrigerantPoint> InletPoint { get; set; }

    public required Result<IRefrigerantPoint> OutletPoint { get; set; }

    /// <summary>
    /// A plain double defaulting to 0, unlike the Result fields, so an unset reference temperature
    /// can't be told apart from a real 0.
    /// </summary>
    public double ReferenceTemperature { get; init; } = 0d;

    public Result<double> PowerConsumptionHighSide { get; set; } =
        Result.Failure<double>("Default value is not calculated yet.");

    public Result<double> PowerConsumptionLowSide { get; set; } =
        Result.Failure<double>("Default value is not calculated yet.");

    public Result<double> HeatingCapacity { get; set; } =
        Result.Failure<double>("Default value is not calculated yet.");

    public Result<double> EffectiveCoolingCapacity { get; set; } =
        Result.Failure<double>("Default value is not calculated yet.");

    public Result<double> IsentropicEfficiencyTordalio { get; set; } =
        Result.Failure<double>("Default value is not calculated yet.");

    public Result<double> ApparentPower { get; set; } = Result.Failure<double>("Default value is not calculated yet.");

    public Result<double> PowerInput { get; set; } = Result.Failure<double>("Default value is not calculated yet.");

    public Result<double> OilMassExpected { get; set; } = Result.Failure<double>("Default value is not calculated yet.");

    public Result<double> OilChargeAmount { get; set; } = Result.Failure<double>("Default value is not calculated yet.");

    public Result<double> MinimalOilLevel { get; set; } = Result.Failure<double>("Default value is not calculated yet.");

    public Result<double> VolumetricFlow { get; set; } = Result.Failure<double>("Default value is not calculated yet.");

    public Result<double> BestEER { get; set; } = Result.Failure<double>("Default value is not calculated yet.");

    public Result<double> BestCOP { get; set; } = Result.Failure<double>("Default value is not calculated yet.");

    public Result<double> TransCO2FinalDischargeTemperature { get; set; } =
        Result.Failure<double>("Default value is not calculated yet.");

    /// <summary>
    /// Non-generic Result: it carries only pass or fail with a message, no value.
    /// </summary>
    public Result TranscriticalOperatingCheckResult { get; set; } =
        Result.Failure("Default value is not calculated yet.");

    /// <summary>
    /// The nullable double means a success can still hold null, so both the Result state and
    /// HasValue need checking.
    /// </summary>
    public Result<double?> NominalMassFlow { get; set; } = Result.Failure<double?>("Default value is not calculated yet.");

    /// <summary>
    /// A plain double defaulting to 50.0, not a Result, so it holds a number even before any
    /// calculation.
    /// </summary>
    public double MedianCompressorSpeed { get; set; } = 50.0;

    /// <summary>
    /// If Result is Failure, Input will not be used for rerun.
    /// This is used when the Capacities of the two compressors of a booster compressors are different.
    /// </summary>
    public Result<CompressorSystemInput> RateableInput { get; set; }
}
