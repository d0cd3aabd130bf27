using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.Pipeline;
using Tordalio.Selection.Platform.Abstractions.Repositories;
using Domain;
using Domain.Exceptions;
using Domain.Limits;
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Domain.Records;
using Domain.Results;
using Domain.Utils;
using Tordalio.Selection.Platform.Utils;

namespace Tordalio.Selection.Platform.Services;

public abstract class OperatingModeService : IOperatingModeService
{
    private readonly IProductsRepository _productsRepository;
    private readonly ILimitsService _limitsService;
    private readonly MeanTemperatureConverter _meanTemperatureConverter;

    /// <summary>
    /// A module that offers only some operating modes overrides this; by default every stored mode
    /// is valid and the products' data decides.
    /// </summary>
    public virtual OperatingMode[] GetValidOperatingModesForModule() =>
        Enum.GetValues<OperatingMode>().Where(mode => mode != OperatingMode.AUTO).Distinct().ToArray();

    protected OperatingModeService(IProductsRepository productsRepository,
        ILimitsService limitsService, MeanTemperatureConverter meanTemperatureConverter)
    {
        _productsRepository = productsRepository;
        _limitsService = limitsService;
        _meanTemperatureConverter = meanTemperatureConverter;
    }

    /// <summary>
    /// Checks for each product refrigerant whether the operating point lies inside the limit
    /// region of its operating mode (for its motor version and the capacity regulation step).
    /// Outside, a larger motor that covers the point is advised, else the nearest limit is
    /// reported.
    /// </summary>
    /// <param name="productRefrigerants">The product refrigerants, each with one operating mode.</param>
    /// <param name="operatingPoint">The original operating point coming from user input.</param>
    /// <param name="settings">The settings.</param>
    /// <param name="referenceTemperature">The reference temperature.</param>
    /// <param name="condensingPressure">The condensing pressure.</param>
    /// <param name="condenserOutletTemperature">The condenser outlet temperature.</param>
    /// <param name="capacityRegulation">The capacity regulation.</param>
    public async Task<IEnumerable<(ProductRefrigerant productRefrigerant, Result result)>>
        FindValidOperatingModePerProduct(ProductRefrigerant[] productRefrigerants, OperatingPoint operatingPoint,
            Settings settings,
            ReferenceTemperature referenceTemperature,
            double condensingPressure, double condenserOutletTemperature, int capacityRegulation)
    {
        var productsWithOperatingModeResults = new List<(ProductRefrigerant productRefrigerant, Result result)>();
        // Limit regions are compared in Celsius, while the incoming operating point is in Kelvin.
        var celsiusOperatingPoint = new OperatingPoint(UnitConverter.KelvinToCelsius(operatingPoint.T0),
            UnitConverter.KelvinToCelsius(operatingPoint.TC));

        foreach (var productRefrigerant in productRefrigerants)
        {
            var product = productRefrigerant.Product;
            var limitRegions = await _limitsService.GetLimitRegions([productRefrigerant], settings.UserMode,
                productRefrigerant.OperatingMode, capacityRegulation);
            if (limitRegions == null || limitRegions.Count == 0)
            {
                productsWithOperatingModeResults.Add((productRefrigerant,
                    new UnhandledError("No limits data found for product: " + product.ProductName)));
                continue;
            }

            // The point must lie inside the region of this product's motor version; any edge
            // position is reported below.
            var opStatus = GetOperatingPointLimitStatus(product.MotorVersion, limitRegions, celsiusOperatingPoint);
            if (opStatus.OperatingPointLimitPosition == OperatingPointLimitPosition.InsideLimits)
            {
                productsWithOperatingModeResults.Add((productRefrigerant, Result.Success()));
                continue;
            }

            var motorVersions = await _productsRepository.GetAvailableMotorVersions(productRefrigerant);
            var result = ValidateIfOperatingPointInsidelargerMotors(product, limitRegions, motorVersions,
                celsiusOperatingPoint);

            if (result.IsFailure)
            {
                productsWithOperatingModeResults.Add((productRefrigerant, result.Error));
                continue;
            }

            // Reached only when neither this motor nor a larger one contains the point, so the
            // nearest limit is reported instead.
            productsWithOperatingModeResults.Add((productRefrigerant, ValidateWhenOpOutsideOfLimitRegion(opStatus,
                condensingPressure, condenserOutletTemperature, referenceTemperature, settings.UnitSystem)));
        }

        return productsWithOperatingModeResults;
    }

    /// <summary>
    /// Validates if OP is outside of the limit region
    /// </summary>
    /// <param name="operatingPointPosition">The operating point limit status.</param>
    /// <param name="condensingPressure">The condensing pressure.</param>
    /// <param name="condenserOutletTemperature">The condenser outlet temperature.</param>
    /// <param name="referenceTemperature">The reference temperature.</param>
    /// <param name="unitSystem">The unit system.</param>
    /// <returns>Validation result</returns>
    public Result ValidateWhenOpOutsideOfLimitRegion(OperatingPointLimitStatus operatingPointPosition,
        double condensingPressure,
        double condenserOutletTemperature,
        ReferenceTemperature referenceTemperature, UnitSystem unitSystem)
    {
        // ValidTemp is held in Celsius and must be present here; it is moved to Kelvin because the
        // dew-point converters and the unit conversions below work from Kelvin.
        double validTemp = UnitConverter.CelsiusToKelvin(operatingPointPosition.ValidTemp!.Value);
        // With a dew reference the admissible limit is restated as a mean temperature, the
        // evaporating side also needing the condensing pressure and condenser outlet temperature.
        if (referenceTemperature == ReferenceTemperature.Dew)
        {
            validTemp = operatingPointPosition.OperatingPointLimitPosition switch
            {
                OperatingPointLimitPosition.LowT0 or OperatingPointLimitPosition.HighT0 =>
                    _meanTemperatureConverter.GetEvaporatingMeanTemperatureByDewPoint(validTemp, condensingPressure,
                        condenserOutletTemperature),
                OperatingPointLimitPosition.LowTc or OperatingPointLimitPosition.HighTc =>
                    _meanTemperatureConverter.GetCondensingMeanTemperatureByDewPoint(validTemp),
                _ => throw new NotSupportedException()
            };
        }

        // A lower bound rounds midpoints up and an upper bound rounds them down, so the reported
        // value stays inside the limit; for a low limit of -10.25 °C, -10.2 is reported rather
        // than -10.3.
        var roundingMode = operatingPointPosition.OperatingPointLimitPosition is OperatingPointLimitPosition.LowT0 or OperatingPointLimitPosition.LowTc
            ? MidpointRounding.ToPositiveInfinity
            : MidpointRounding.ToNegativeInfinity;

        // One decimal place in the user's unit; -10.25 °C becomes -10.2 °C in SI, and 263.15 K
        // becomes 14.0 °F in USC. The rounded value goes to the error in Kelvin, as the errors
        // take their suggested temperature.
        var (tempUnit, roundedTemp) = unitSystem switch
        {
            UnitSystem.SI => (TemperatureUnit.Celsius,
                UnitConverter.CelsiusToKelvin(Math.Round(UnitConverter.KelvinToCelsius(validTemp), 1, roundingMode))),
            UnitSystem.IP => (TemperatureUnit.Fahrenheit,
                UnitConverter.FahrenheitToKelvin(Math.Round(UnitConverter.KelvinToFahrenheit(validTemp), 1, roundingMode))),
            _ => throw new NotSupportedException()
        };
        // Only the four edge positions yield an error; any other position, Inside included, counts
        // as success.
        return operatingPointPosition.OperatingPointLimitPosition switch
        {
            OperatingPointLimitPosition.LowT0 => new LowEvaporatingTempError(
                roundedTemp,
                operatingPointPosition.TemperatureDeviation, tempUnit),
            OperatingPointLimitPosition.HighT0 =>
                new HighEvaporatingTempError(roundedTemp,
                    operatingPointPosition.TemperatureDeviation, tempUnit),
            OperatingPointLimitPosition.LowTc =>
                new LowCondensingTempError(roundedTemp,
                    operatingPointPosition.TemperatureDeviation, tempUnit),
            OperatingPointLimitPosition.HighTc =>
                new HighCondensingTempError(roundedTemp,
                    operatingPointPosition.TemperatureDeviation, tempUnit),
            _ => Result.Success()
        };
    }

    /// <summary>
    /// Checks a transcritical operating point against the product's envelope, whose points are
    /// low pressure (bar, X) against high pressure (bar, Y). Outside, the crossed bound is
    /// reported: a high pressure bound in bar, a low pressure bound as its saturation temperature.
    /// </summary>
    public Result ValidateTranscriticalOperatingPoint(LimitsRegions limitRegion, double p0Bar, double pcBar, UnitSystem unitSystem)
    {
        var status = Limits.GetOPPositionRegardingLimitRegions(new OperatingPoint(p0Bar, pcBar), limitRegion);

        return status.OperatingPointLimitPosition switch
        {
            OperatingPointLimitPosition.HighTc => new HighPressureAboveLimitError(status.ValidTemp!.Value, unitSystem),
            OperatingPointLimitPosition.LowTc => new HighPressureBelowLimitError(status.ValidTemp!.Value, unitSystem),
            OperatingPointLimitPosition.LowT0 => new TranscriticalLowEvaporatingTempError(
                _meanTemperatureConverter.GetDewTemperature(status.ValidTemp!.Value.BarToPascal()), unitSystem),
            OperatingPointLimitPosition.HighT0 => new TranscriticalHighEvaporatingTempError(
                _meanTemperatureConverter.GetDewTemperature(status.ValidTemp!.Value.BarToPascal()), unitSystem),
            _ => Result.Success()
        };
    }

    private OperatingPointLimitStatus GetOperatingPointLimitStatus(int motorVersion,
        List<LimitsRegions> limitRegions,
        OperatingPoint celsiusOperatingPoint)
    {
        var motorVersionRegion = GetLimitRegionForSelectedMotor(motorVersion, limitRegions);

        return Limits.GetOPPositionRegardingLimitRegions(celsiusOperatingPoint, motorVersionRegion);
    }

    public LimitsRegions GetLimitRegionForSelectedMotor(Product selectedProduct, List<LimitsRegions> limitRegions) =>
        GetLimitRegionForSelectedMotor(selectedProduct.MotorVersion, limitRegions);

    private static LimitsRegions GetLimitRegionForSelectedMotor(int motorVersion, List<LimitsRegions> limitRegions)
    {
        // Lookup order is the region for this exact motor version first, then a region typed All,
        // and last a new All region that merges the points of every region.
        var limitsRegion = limitRegions.FirstOrDefault(lr =>
            lr.Type.Is((RegionType)new RegionType.MotorVersion(motorVersion)));
        if (limitsRegion == null)
        {
            limitsRegion = limitRegions.FirstOrDefault(lr => lr.Type.Is<RegionType.All>());
            if (limitsRegion == null)
            {
                // The merged region only joins the point lists end to end, and an empty input list
                // gives a region with no points.
                limitsRegion = new LimitsRegions
                {
                    TypeIdentifier = "All",
                    Points = limitRegions.SelectMany(lr => lr.Points).ToList()
                };
            }
        }
        return limitsRegion;
    }

    /// <summary>
    /// The regions passed are those of the chosen capacity regulation step (they are fetched for
    /// it); of them, the region of the motor version applies.
    /// </summary>
    public IReadOnlyList<LimitsRegions> GetLimitRegionsForSelectedCrAndMotorVersion(List<LimitsRegions> limitRegions,
        int capacityRegulation, int motorVersion) =>
        [GetLimitRegionForSelectedMotor(motorVersion, limitRegions)];

    /// <summary>
    /// True when every operating point (Kelvin) lies inside at least one of the regions.
    /// </summary>
    public bool AreAllOperatingPointsInsideAnyLimitRegion(IList<OperatingPoint> operatingPoints,
        IReadOnlyList<LimitsRegions> limitRegions) =>
        operatingPoints.All(operatingPoint => limitRegions.Any(region =>
            Limits.GetOPPositionRegardingLimitRegions(operatingPoint.Convert(UnitConverter.KelvinToCelsius), region)
                .OperatingPointLimitPosition == OperatingPointLimitPosition.InsideLimits));

    public bool AreAnyOperatingPointsInsideAnyOperatingMode(Product product, IList<LimitsData> limitsData,
        IList<OperatingPoint> operatingPoints, IList<OperatingMode> operatingModesToCheck, int capacityRegulation)
    {
        foreach (var mode in operatingModesToCheck)
        {
            // Modes with no limits data are skipped, so an empty mode list or missing data gives
            // false.
            var limitsRegion = limitsData.FirstOrDefault(ld => ld.OperatingMode.Equals(mode))?.LimitsRegions;
            if (limitsRegion == null) continue;

            var motorRegion = GetLimitRegionForSelectedMotor(product, limitsRegion);

            // The points arrive in Kelvin and are converted to Celsius to match the limit regions.
            if (operatingPoints.Any(operatingPoint =>
                    Limits.GetOPPositionRegardingLimitRegions(operatingPoint.Convert(UnitConverter.KelvinToCelsius),
                        motorRegion).OperatingPointLimitPosition ==
                    OperatingPointLimitPosition.InsideLimits))
            {
                return true;
            }
        }

        return false;
    }

    private Result ValidateIfOperatingPointInsidelargerMotors(Product product, List<LimitsRegions> limitRegions,
        IReadOnlyList<int> motorVersions, OperatingPoint celsiusOperatingPoint)
    {
        // A lower MotorVersion value is treated as a larger motor, so only variants below the
        // current version are checked; the first one whose region contains the point decides which
        // motor to advise.
        var largerMotors = motorVersions.Where(motorVersion => motorVersion < product.MotorVersion);
        foreach (var motorVersion in largerMotors)
        {
            var motorVersionRegion = GetLimitRegionForSelectedMotor(motorVersion, limitRegions);

            var opPosition =
                Limits.GetOPPositionRegardingLimitRegions(celsiusOperatingPoint, motorVersionRegion);
            if (opPosition.OperatingPointLimitPosition == OperatingPointLimitPosition.InsideLimits)
                return motorVersion == 2
                    ? new ChooseMotor2Error()
                    : new ChooseMotor1Error();
        }

        return Result.Success();
    }
}
