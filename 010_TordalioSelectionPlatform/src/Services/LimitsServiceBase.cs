/*
 * Looks up operating-limit regions for product refrigerants and tests operating points against
 * them. Limits data from every refrigerant is flattened, filtered by user mode and optionally by
 * capacity-regulation step, then narrowed to one operating mode resolved from the product series.
 * Point checks convert from kelvin to Celsius before testing the region position.
 * GetLimitConstraintAndMaxAllowedTc gathers a constraint and valid temperature per matching region
 * into a sorted set, hands it to subclass logic for a minimum constraint, and interpolates a
 * maximum condensing temperature returned in kelvin.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.Pipeline;
using Tordalio.Selection.Platform.Abstractions.Repositories;
using Domain;
using Domain.Extensions;
using Domain.Limits;
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Domain.Records;
using Domain.Results;
using Domain.Utils;

namespace Tordalio.Selection.Platform.Services;

public abstract class LimitsServiceBase : ILimitsService
{
    public abstract CompressorSystemInput UpdateInputWithNewFiFrequency(CompressorSystemInput input, int newFrequency);
    protected abstract int GetMinRegionConstraintBasedOnTC(SortedSet<LimitConstraintAndMaxTc> limitConstraintAndMaxTcSet, double tcInCelsius, int? input);
    public abstract int GetFiValueFromInput(CompressorSystemInput input);
    public abstract int GetMaxFiValueForProduct(Product product);
    public Task<IList<LimitsData>> GetLimitsDataForAllOperatingModes(IEnumerable<ProductRefrigerant> productRefrigerants, UserMode userMode, int? crStep = null)
    {
        var limitsData = productRefrigerants.SelectMany(pr => pr.LimitsData).ToList();
        
        // User-mode filtering runs first, so the step filter only sees entries for the selected
        // mode and the modes ordered after it.
        limitsData = FilterLimitsDataByUserMode(limitsData, userMode);

        // Without a step, every step is kept, which GetLimitRegionsForMinCrStep relies on to pick
        // the lowest.
        if (crStep != null)
            limitsData = FilterLimitsDataByCapacityRegulation(limitsData, crStep.Value);

        return Task.FromResult((IList<LimitsData>)limitsData);
    }

    public async Task<List<LimitsRegions>?> GetLimitRegions(IReadOnlyCollection<ProductRefrigerant> productRefrigerants, UserMode userMode, OperatingMode operatingMode, int? crStep = null)
    {
        var limitsData = await GetLimitsDataForAllOperatingModes(productRefrigerants, userMode, crStep);
        var storedMode = ResolveStoredOperatingMode(productRefrigerants, operatingMode);
        // The first match follows the user-mode filter's order, so the selected user mode wins
        // over fallback modes; no match returns null.
        return limitsData.Where(ld => ld.OperatingMode.Equals(storedMode)).ToList().FirstOrDefault()?.LimitsRegions;
    }

    public async Task<IList<LimitsRegions>?> GetLimitRegionsForMinCrStep(
        IReadOnlyCollection<ProductRefrigerant> productRefrigerants,
        UserMode userMode,
        OperatingMode operatingMode)
    {
        var limitsData = await GetLimitsDataForAllOperatingModes(productRefrigerants, userMode);
        var storedMode = ResolveStoredOperatingMode(productRefrigerants, operatingMode);
        // OrderBy is stable, so among entries with the same lowest step the user-mode order still
        // decides.
        return limitsData.Where(ld => ld.OperatingMode.Equals(storedMode)).OrderBy(ld => ld.CrStep).FirstOrDefault()?.LimitsRegions;
    }

    private static OperatingMode ResolveStoredOperatingMode(
        IReadOnlyCollection<ProductRefrigerant> productRefrigerants,
        OperatingMode operatingMode)
    {
        // Get the series from any product refrigerant (normally they're all the same product)
        var series = productRefrigerants.FirstOrDefault()?.Product.Series;
        // An empty collection gives no series, and the operating mode is then used unchanged.
        return series.HasValue
            ? operatingMode.ResolveStoredOperatingMode(series.Value)
            : operatingMode;
    }

    public async Task<bool> IsAnyOperatingPointInside<T>(IList<OperatingPoint> operatingPoints, ProductRefrigerant productRefrigerant, int crStep, UserMode userMode) where T : RegionType
    {
        // Missing regions become an empty list, so the method returns false instead of failing.
        var regions = (await GetLimitRegions([productRefrigerant], userMode, productRefrigerant.OperatingMode, crStep))?.Where(lr => lr.Type.Is<T>()).ToList() ?? [];
        if (regions.Count == 0)
            return false;

        return IsAnyOperatingPointInsideAnyRegion(operatingPoints, regions);
    }

    public async Task<bool> IsAnyOperatingPointInside<T1, T2>(CompositionOperator regionCompositionOperator, IList<OperatingPoint> operatingPoints, ProductRefrigerant productRefrigerant, int crStep, UserMode userMode) where T1 : RegionType where T2 : RegionType
    {
        // Only regions whose type contains both region types under the given operator are tested.
        var regions = (await GetLimitRegions([productRefrigerant], userMode, productRefrigerant.OperatingMode, crStep))?.Where(lr => lr.Type.ContainsAll<T1, T2>(regionCompositionOperator)).ToList() ?? [];

        if (regions.Count == 0)
            return false;

        return IsAnyOperatingPointInsideAnyRegion(operatingPoints, regions);
    }

    public async Task<Result<(int ConstraintLimit, double MaxAllowedTCondensingLimit)>> GetLimitConstraintAndMaxAllowedTc<T>(int constraintUserInput, ProductRefrigerant productRefrigerant, UserMode userMode, OperatingPoint operatingPoint) where T : RegionType, ILimitConstraint
    {
        // The user's constraint input is used as the capacity-regulation step for the lookup.
        var regionsOrCrStepNull = await GetLimitRegions([productRefrigerant], userMode, productRefrigerant.OperatingMode, crStep: constraintUserInput);
        // The exception is returned as a failed result rather than thrown.
        if (regionsOrCrStepNull == null)
            return new NotSupportedException("Limit regions missing in the DataBase.");
        
        var op = operatingPoint.Convert(UnitConverter.KelvinToCelsius);
        // The position lookup uses this copy with TC at double.MaxValue, while the real op.TC is
        // kept for the subclass call below.
        var operatingPointWithMaxTC = op with {TC = double.MaxValue};;
        // The set keeps entries in the order of their own comparison, and entries that compare
        // equal are stored once.
        var constraintAndMaxTcSet = new SortedSet<LimitConstraintAndMaxTc>();

        var regions = regionsOrCrStepNull.Where(x => x.Type.Is<T>()).ToList();
        foreach (var limitsRegion in regions)
        {
            var opPositionRegardingLimitRegions = Limits.GetOPPositionRegardingLimitRegions(operatingPointWithMaxTC, limitsRegion);

            if (limitsRegion.Type.TryExtract(out T regionType))
            {
                // A region whose lookup yields no ValidTemp adds nothing; its ValidTemp becomes
                // the entry's MaxTc.
                if (opPositionRegardingLimitRegions.ValidTemp != null)
                {
                    var limitConstraintAndMaxTc = new LimitConstraintAndMaxTc(regionType.Constraint, opPositionRegardingLimitRegions.ValidTemp.Value);
                    constraintAndMaxTcSet.Add(limitConstraintAndMaxTc);
                }
            }
        }
        var tc = GetMinRegionConstraintBasedOnTC(constraintAndMaxTcSet, op.TC, (int?)productRefrigerant.Product.MinFrequency);
        // With an empty set both lookups below return the default entry, so a MaxTc of 0 °C is
        // converted and returned.
        var maxAllowedTc = GetMaxAllowedTc(constraintAndMaxTcSet, constraintUserInput);

        return (tc, maxAllowedTc);
    }

    /// <summary>
    /// The lower entry is the last one in set order with a constraint below the input, the upper
    /// entry the first at or above it; an entry equal to the default value counts as no match.
    /// </summary>
    private static double GetMaxAllowedTc(SortedSet<LimitConstraintAndMaxTc> constraintAndMaxTcSet, double frequencyInput)
    {
        var lowerRegionData = constraintAndMaxTcSet.LastOrDefault(x => x.LimitConstraint < frequencyInput);
        var upperRegionData = constraintAndMaxTcSet.FirstOrDefault(x => x.LimitConstraint >= frequencyInput);

        // Example: entries (30, 50 °C) and (50, 60 °C) with input 40 give 50 + 0.5 × 10 = 55 °C.
        // If the input is at or below every constraint, the upper entry's MaxTc is used directly.
        // If no upper entry exists either, the default value is used.
        // If the input is above every constraint, the lower entry's MaxTc is used directly.
        var maxAllowedT = lowerRegionData.Equals(default(LimitConstraintAndMaxTc))  // if it's default it means that we there is no match in lower region (outside data), we select the upper region data
                    ? upperRegionData.MaxTc
                    : upperRegionData.Equals(default(LimitConstraintAndMaxTc))
                        ? lowerRegionData.MaxTc
                        : lowerRegionData.MaxTc + GetTemperatureAndConstraintGradient(lowerRegionData, upperRegionData) * (frequencyInput - lowerRegionData.LimitConstraint);
        
        // The result goes back to kelvin, the unit the caller's operating point came in.
        return maxAllowedT.CelsiusToKelvin();
    }

    /// <summary>
    /// Gives the change of MaxTc per constraint unit between two entries; for the entries (30, 50
    /// °C) and (50, 60 °C) this is 10 / 20 = 0.5.
    /// </summary>
    public static double GetTemperatureAndConstraintGradient(LimitConstraintAndMaxTc outsideRegionData, LimitConstraintAndMaxTc insideRegionData) =>
         (insideRegionData.MaxTc - outsideRegionData.MaxTc) / (insideRegionData.LimitConstraint - outsideRegionData.LimitConstraint);

    /// <summary>
    /// Returns true on the first point found inside any region; empty points or regions give false.
    /// </summary>
    private static bool IsAnyOperatingPointInsideAnyRegion(IEnumerable<OperatingPoint> operatingPoints, IEnumerable<LimitsRegions> regions) =>
        regions.Any(region => operatingPoints.Any(operatingPoint =>
            operatingPoint
                .Convert(UnitConverter.KelvinToCelsius)
                .GetOPPositionRegardingLimitRegions(region)
                .OperatingPointLimitPosition == OperatingPointLimitPosition.InsideLimits));

    /// <summary>
    /// Keeps one entry per product and operating mode: the highest step not above crStep, or the
    /// group's first entry if every step is higher. With steps 25, 50 and 100 and crStep 60 this
    /// picks 50.
    /// </summary>
    private static List<LimitsData> FilterLimitsDataByCapacityRegulation(List<LimitsData> limitsData, int crStep)
    {
        var groupedByProductId = limitsData.GroupBy(ld => (ld.ProductId, ld.OperatingMode));
        var filteredData = groupedByProductId.Select(g =>
        {
            if (g.Count() == 1 && g.First().CrStep == 100)
                return g.First();

            var filterCriteria = g.OrderByDescending(ld => ld.CrStep).FirstOrDefault(ld => ld.CrStep <= crStep);

            return filterCriteria ?? g.First();
        });

        return filteredData.ToList();
    }

    private static List<LimitsData> FilterLimitsDataByUserMode(List<LimitsData> limitsData, UserMode selectedUserMode)
    {
        // Reversing and skipping leaves the selected mode followed by the modes declared before
        // it; with values A, B, C and B selected the order is B, A. An undefined mode leaves the
        // list empty and filters out all data.
        var userModeOrder = Enum.GetValues<UserMode>()
            .Reverse()
            .SkipWhile(e => e != selectedUserMode)
            .ToList();

        var filteredData = new List<LimitsData>();

        foreach (var userMode in userModeOrder)
        {
            var found = limitsData.Where(item => item.UserMode.Equals(userMode)).ToList();
            if (found.Count != 0)
                filteredData.AddRange(found);
        }
        return filteredData;
    }

    /// <summary>
    /// Inverts the interpolation to find the constraint at which MaxTc equals tc, rounding halves
    /// upward: entry (30, 50 °C), gradient 0.5 and tc 51.25 give 30 + 1.25 / 0.5 = 32.5, which
    /// becomes 33.
    /// </summary>
    protected static int GetInterpolatedMinRegionConstraint(LimitConstraintAndMaxTc outsideRegionData, double tc, double temperatureAndValueGradient) =>
        (int)Math.Round(outsideRegionData.LimitConstraint + (tc - outsideRegionData.MaxTc) / temperatureAndValueGradient, MidpointRounding.ToPositiveInfinity);
}
