using Tordalio.FluidData;
using Domain;
using Domain.Exceptions;
using Domain.Limits;
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Domain.Records;
using Domain.Utils;
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.Repositories;
using Tordalio.Selection.Platform.Results;
using Tordalio.Selection.Platform.Utils;

namespace Tordalio.Selection.Platform.Services;

public abstract class OperatingModeService : IOperatingModeService
{
    private readonly IFluidData _fluidData;
    private readonly IProductsRepository _productsRepository;
    private readonly ILimitsService _limitsService;
    private readonly MeanTemperatureConverter _meanTemperatureConverter;
    public abstract OperatingMode[] GetValidOperatingModesForModule();

    protected OperatingModeService(IFluidData fluidData, IProductsRepository productsRepository,
        ILimitsService limitsService, MeanTemperatureConverter meanTemperatureConverter)
    {
        _fluidData = fluidData;
        _productsRepository = productsRepository;
        _limitsService = limitsService;
        _meanTemperatureConverter = meanTemperatureConverter;
    }

    /// <summary>
    /// Identifies valid operating modes to chose in cases when there are no products matching evaporating and condensing temperature points
    /// </summary>
    /// <param name="products">The sale products.</param>
    /// <param name="operatingPoint">The original operating point coming from user input.</param>
    /// <param name="operatingModesToCheck">The operating modes to check.</param>
    /// <param name="settings">The settings.</param>
    /// <param name="referenceTemperature">The reference temperature.</param>
    /// <param name="condensingPressure">The condensing pressure.</param>
    /// <param name="condenserOutletTemperature">The condenser outlet temperature.</param>
    /// <param name="capacityRegulation">The capacity regulation.</param>
    /// <returns>Operating modes list</returns>
    public async Task<IEnumerable<(Product product, Result<OperatingMode> opMode)>>
        FindValidOperatingModePerProduct(Product[] products, OperatingPoint operatingPoint,
            OperatingMode[] operatingModesToCheck, Settings settings,
            ReferenceTemperature referenceTemperature,
            double condensingPressure, double condenserOutletTemperature, int capacityRegulation)
    {
        var productsWithOperatingModeResults = new List<(Product product, Result<OperatingMode> opMode)>();
        // Limit regions are compared in Celsius, while the incoming operating point is in Kelvin.
        var celsiusOperatingPoint = new OperatingPoint(UnitConverter.KelvinToCelsius(operatingPoint.T0),
            UnitConverter.KelvinToCelsius(operatingPoint.TC));
        var allLimitsData = await _limitsService.GetLimitsDataForAllOperatingModes(products,
            _fluidData.Refrigerant, settings.UserMode,
            capacityRegulation);
        foreach (var product in products)
        {
            // Limits data is fetched once for all products and split per product here, saving a
            // service call per product.
            var limitsDataForProduct = allLimitsData.Where(ld => ld.ProductId == product.Id).ToList();
            if (limitsDataForProduct.Count == 0)
            {
                productsWithOperatingModeResults.Add((product,
                    new UnhandledError("No limits data found for product: " + product.ProductName)));
                continue;
            }

            var productsWithDifferentMotorVersions = await _productsRepository
                .GetProductsWithDifferentMotorVersions(product, _fluidData.Refrigerant);
            var validOperatingModes = operatingModesToCheck.Where(opMode =>
                    _productsRepository.DoesOpModeForProductAndRefrigerantExists(product, _fluidData.Refrigerant, opMode))
                .ToArray();

            foreach (var mode in validOperatingModes)
            {
                // A mode counts only if at least one motor variant of this product offers it for
                // the refrigerant.
                if (productsWithDifferentMotorVersions
                        .Where(p => _productsRepository
                            .DoesOpModeForProductAndRefrigerantExists(p, _fluidData.Refrigerant, mode)).ToList().Count ==
                    0) continue;
                var modeLimitRegions = limitsDataForProduct
                    .FirstOrDefault(ld => ld.OperatingMode == mode)?.LimitsRegions;

                if (modeLimitRegions == null || modeLimitRegions.Count == 0) continue;

                // The point must lie strictly inside the region of this product's motor version;
                // any edge position sends the search on to the next mode.
                if (GetOperatingPointLimitStatus(product, modeLimitRegions, celsiusOperatingPoint)
                        .OperatingPointLimitPosition !=
                    OperatingPointLimitPosition.Inside) continue;

                productsWithOperatingModeResults.Add((product, mode));
                break;
            }

            // The inner loop adds an entry for this product only on a match and then breaks, so
            // the last entry tells whether a fitting mode was found; earlier products never match
            // here because each product is visited once.
            if (productsWithOperatingModeResults.LastOrDefault().product == product)
                continue;

            // Variants are filtered against the first requested mode only, so the larger-motor
            // check below looks at the motor versions that support that mode.
            var validOperatingMode = productsWithDifferentMotorVersions
                .Where(p => _productsRepository
                    .DoesOpModeForProductAndRefrigerantExists(p, _fluidData.Refrigerant, operatingModesToCheck[0]))
                .ToList();

            // Taking validOperatingModes[0] throws when no requested mode exists for this product
            // and refrigerant, because the array is then empty.
            var limitRegions = limitsDataForProduct
                .FirstOrDefault(ld => ld.OperatingMode == validOperatingModes[0])?.LimitsRegions;

            if (limitRegions == null)
            {
                // This returns at once with a single entry and drops the results already gathered
                // for earlier products, unlike the per-product error above, which continues.
                return [(product, new UnhandledError("No limits data found for product: " + product.ProductName))];
            }

            var result = ValidateIfOperatingPointInsidelargerMotors(product, limitRegions, validOperatingMode,
                celsiusOperatingPoint);

            if (result.IsFailure)
            {
                productsWithOperatingModeResults.Add((product, result.Error));
                continue;
            }

            // Reached only when no mode contains the point and no larger motor does either, so the
            // nearest limit across the modes is reported instead.
            var opStatus = FindSmallestDeviation(product, validOperatingModes, limitsDataForProduct,
                productsWithDifferentMotorVersions, celsiusOperatingPoint);
            var res = ValidateWhenOpOutsideOfLimitRegion(opStatus, condensingPressure, condenserOutletTemperature,
                referenceTemperature, settings.UnitSystem);

            // ValidateWhenOpOutsideOfLimitRegion yields an error for every position except Inside,
            // and the point is outside every mode here, so the Error is expected to be set.
            productsWithOperatingModeResults.Add((product, res.Error));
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
                OperatingPointLimitPosition.LowEvapTemp or OperatingPointLimitPosition.HighEvapTemp =>
                    _meanTemperatureConverter.GetEvaporatingMeanTemperatureByDewPoint(validTemp, condensingPressure,
                        condenserOutletTemperature),
                OperatingPointLimitPosition.LowCondTemp or OperatingPointLimitPosition.HighCondTemp =>
                    _meanTemperatureConverter.GetCondensingMeanTemperatureByDewPoint(validTemp),
                _ => throw new NotSupportedException()
            };
        }

        // A lower bound rounds midpoints up and an upper bound rounds them down, so the reported
        // value stays inside the limit; for a low limit of -10.25 °C, -10.2 is reported rather
        // than -10.3.
        var roundingMode = operatingPointPosition.OperatingPointLimitPosition is OperatingPointLimitPosition.LowEvapTemp or OperatingPointLimitPosition.LowCondTemp
            ? MidpointRounding.ToPositiveInfinity
            : MidpointRounding.ToNegativeInfinity;

        // One decimal place in the user's unit; -10.25 °C becomes -10.2 °C in SI, and 263.15 K
        // becomes 14.0 °F in USC.
        var (tempUnit, roundedTemp) = unitSystem switch
        {
            UnitSystem.SI => (TemperatureUnit.Celsius,
                Math.Round(UnitConverter.KelvinToCelsius(validTemp), 1, roundingMode)),
            UnitSystem.USC => (TemperatureUnit.Fahrenheit,
                Math.Round(UnitConverter.KelvinToFahrenheit(validTemp), 1, roundingMode)),
            _ => throw new NotSupportedException()
        };
        // Only the four edge positions yield an error; any other position, Inside included, counts
        // as success.
        return operatingPointPosition.OperatingPointLimitPosition switch
        {
            OperatingPointLimitPosition.LowEvapTemp => new LowEvaporatingTempError(
                roundedTemp,
                operatingPointPosition.TemperatureDeviation, tempUnit),
            OperatingPointLimitPosition.HighEvapTemp =>
                new HighEvaporatingTempError(roundedTemp,
                    operatingPointPosition.TemperatureDeviation, tempUnit),
            OperatingPointLimitPosition.LowCondTemp =>
                new LowCondensingTempError(roundedTemp,
                    operatingPointPosition.TemperatureDeviation, tempUnit),
            OperatingPointLimitPosition.HighCondTemp =>
                new HighCondensingTempError(roundedTemp,
                    operatingPointPosition.TemperatureDeviation, tempUnit),
            _ => Result.Success()
        };
    }

    /// <summary>
    /// Gets the operating point limit status for the selected motor.
    /// </summary>
    /// <param name="product">The selected product.</param>
    /// <param name="limitRegions">The limit regions.</param>
    /// <param name="celsiusOperatingPoint">The OP in Celsius temperatures.</param>
    /// <returns>Operating point limit status</returns>
    private OperatingPointLimitStatus GetOperatingPointLimitStatus(Product product,
        List<LimitsRegions> limitRegions,
        OperatingPoint celsiusOperatingPoint)
    {
        var motorVersionRegion = GetLimitRegionForSelectedMotor(product, limitRegions);

        var opPosition = Limits.GetOPPositionRegardingLimitRegions(celsiusOperatingPoint, motorVersionRegion);
        return opPosition;
    }

    /// <summary>
    /// Gets the limit region for selected motor.
    /// </summary>
    /// <param name="selectedProduct">The selected product.</param>
    /// <param name="limitRegions">The limit regions.</param>
    /// <returns>Product limit region</returns>
    public LimitsRegions GetLimitRegionForSelectedMotor(Product selectedProduct, List<LimitsRegions> limitRegions)
    {
        // Lookup order is the region for this exact motor version first, then a region typed All,
        // and last a new All region that merges the points of every region.
        var limitsRegion = limitRegions.FirstOrDefault(lr =>
            lr.Type.Is((RegionType)new RegionType.MotorVersion(selectedProduct.MotorVersion)));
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
    /// Check if any of the operating points are inside any operating mode.
    /// </summary>
    /// <param name="product">The product.</param>
    /// <param name="limitsData">The limits data.</param>
    /// <param name="operatingPoints">The operating points.</param>
    /// <param name="operatingModesToCheck">The operating modes to check.</param>
    /// <returns>If any found</returns>
    public bool AreAnyOperatingPointsInsideAnyOperatingMode(Product product, IList<LimitsData> limitsData,
        IList<OperatingPoint> operatingPoints, IList<OperatingMode> operatingModesToCheck)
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
                    OperatingPointLimitPosition.Inside))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Validates whether OP Is well inside the larger motor altough the smaller one has same OpMode available
    /// </summary>
    /// <param name="product">The product.</param>
    /// <param name="limitRegions">The limit regions.</param>
    /// <param name="productVariantsByMotor">The product variants by motor.</param>
    /// <param name="celsiusOperatingPoint">The OP point in Celsius temperatures.</param>
    /// <returns>Result</returns>
    private Result ValidateIfOperatingPointInsidelargerMotors(Product product, List<LimitsRegions> limitRegions,
        List<Product> productVariantsByMotor, OperatingPoint celsiusOperatingPoint)
    {
        // A lower MotorVersion value is treated as a larger motor, so only variants below the
        // current version are checked; the first one whose region contains the point decides which
        // motor to advise.
        var largerMotors = productVariantsByMotor.Where(p => p.MotorVersion < product.MotorVersion);
        foreach (var selectedProduct in largerMotors)
        {
            var motorVersionRegion = GetLimitRegionForSelectedMotor(selectedProduct, limitRegions);

            // GetLimitRegionForSelectedMotor never returns null, so this check never skips a
            // variant.
            if (motorVersionRegion == null) continue;
            var opPosition =
                Limits.GetOPPositionRegardingLimitRegions(celsiusOperatingPoint, motorVersionRegion);
            if (opPosition.OperatingPointLimitPosition == OperatingPointLimitPosition.Inside)
                return selectedProduct.MotorVersion == 2
                    ? new ChooseMotor2Error()
                    : new ChooseMotor1Error();
        }

        return Result.Success();
    }

    /// <summary>
    /// Gets operating point limit position.
    /// </summary>
    /// <param name="product">The selected product.</param>
    /// <param name="modesToCheck">The modes to check.</param>
    /// <param name="allDataForProduct">All data for product.</param>
    /// <param name="productVariantsByMotor">The product variants by motor.</param>
    /// <param name="celsiusOperatingPoint">The OP in Celsius temperatures.</param>
    /// <returns>Operating point limit position/status</returns>
    private OperatingPointLimitStatus FindSmallestDeviation(Product product,
        OperatingMode[] modesToCheck,
        List<LimitsData> allDataForProduct,
        List<Product> productVariantsByMotor,
        OperatingPoint celsiusOperatingPoint)
    {
        var deviationsList = new List<OperatingPointLimitStatus>();
        foreach (var mode in modesToCheck)
        {
            var productsWithOperatingMode = productVariantsByMotor
                .Where(p => _productsRepository
                    .DoesOpModeForProductAndRefrigerantExists(p, _fluidData.Refrigerant, mode))
                .ToList();

            // A mode is considered only when at least one motor variant offers it for this
            // refrigerant.
            if (productsWithOperatingMode.Count == 0) continue;

            var limitRegions = allDataForProduct.FirstOrDefault(ld => ld.OperatingMode == mode)?.LimitsRegions;
            if (limitRegions == null || limitRegions.Count == 0) continue;
            var opStatus = GetOperatingPointLimitStatus(product, limitRegions, celsiusOperatingPoint);
            deviationsList.Add(opStatus);
        }

        // First throws when no mode yielded a status; on equal deviations the earlier mode in
        // modesToCheck wins because OrderBy is stable.
        return deviationsList.OrderBy(s => s.TemperatureDeviation).First();
    }
}
