/*
 * Reads operating-limit data for products under one refrigerant and answers envelope questions
 * from it, keeping no state between calls. GetLimitsDataForAllOperatingModes gathers the matching
 * LimitsData and narrows it by user mode and, optionally, by capacity-regulation step. The region
 * lookups then pick one record per operating mode, and the IsAnyOperatingPointInside overloads
 * test points against that record's regions. Separately, regions of one constraint type become a
 * sorted set of constraint and highest valid Tc at a t0, from which
 * GetMinRegionConstraintBasedOnTC interpolates an integer constraint.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Tordalio.Selection.Platform.CompressorSystem;
using Domain.Limits;
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Domain.Records;
using Domain.Utils;

namespace Tordalio.Selection.Platform.Services;

public class LimitsService : ILimitsService
{
    /// <summary>
    /// Completes synchronously, so the Task only wraps the list. Only refrigerants with exactly
    /// this code contribute, and the list keeps product order, then refrigerant order.
    /// </summary>
    public Task<IList<LimitsData>> GetLimitsDataForAllOperatingModes(IEnumerable<Product> products, string refrigerantCode, UserMode userMode, int? crStep = null)
    {
        var limitsData = products
            .SelectMany(x => x.ProductRefrigerants.Where(y => y.Refrigerant.Code == refrigerantCode)
                .SelectMany(z => z.LimitsData))
            .ToList();

        limitsData = FilterLimitsDataByUserMode(limitsData, userMode);
        if (crStep is not null)
        {
            limitsData = FilterLimitsDataByCapacityRegulation(limitsData, (int)crStep);
        }

        return Task.FromResult((IList<LimitsData>)limitsData);
    }

    public async Task<List<LimitsRegions>?> GetLimitRegions(IEnumerable<Product> products, int crStep, string refrigerantCode, UserMode userMode, OperatingMode operatingMode)
    {
        // The step filter leaves one record per product and mode, so with several products the
        // first product's record wins. The result is null when nothing matches the mode.
        var limitsData = (await GetLimitsDataForAllOperatingModes(products, refrigerantCode, userMode, crStep)).Where(ld => ld.OperatingMode.Equals(operatingMode))
            .ToList()
            .FirstOrDefault();

        return limitsData?.LimitsRegions;
    }

    public async Task<IList<LimitsRegions>?> GetLimitRegionsForMinCrStep(IEnumerable<Product> products, string refrigerantCode, UserMode userMode, OperatingMode operatingMode)
    {
        // OrderBy is stable, so among records tied on the lowest CrStep the earlier one is kept,
        // which favours the selected user mode over the fallback modes.
        var l = (await GetLimitsDataForAllOperatingModes(products, refrigerantCode, userMode)).Where(ld => ld.OperatingMode.Equals(operatingMode))
            .OrderBy(ld => ld.CrStep)
            .FirstOrDefault();

        return l?.LimitsRegions;
    }

    public async Task<bool> IsAnyOperatingPointInside<T>(
        IList<OperatingPoint> operatingPoints,
        OperatingMode operatingMode,
        Product product,
        int crStep,
        string refrigerant,
        UserMode userMode
    ) where T : RegionType
    {
        var regions = (await GetLimitRegions([product], crStep, refrigerant, userMode, operatingMode))
            ?.Where(lr => lr.Type.Is<T>())
            .ToList() ?? [];
        
        return regions.Count != 0 && IsAnyOperatingPointInsideAnyRegion(operatingPoints, regions);
    }

    public async Task<bool> IsAnyOperatingPointInside<T1, T2>(
        CompositionOperator regionCompositionOperator,
        IList<OperatingPoint> operatingPoints,
        OperatingMode operatingMode,
        Product product,
        int crStep,
        string refrigerant,
        UserMode userMode
    ) where T1 : RegionType where T2 : RegionType
    {
        var regions = (await GetLimitRegions([product], crStep, refrigerant, userMode, operatingMode))
            ?.Where(lr => lr.Type.ContainsAll<T1, T2>(regionCompositionOperator))
            .ToList() ?? [];
        
        return regions.Count != 0 && IsAnyOperatingPointInsideAnyRegion(operatingPoints, regions);
    }

    public SortedSet<LimitConstraintAndMaxTc> GetLimitConstraintAndMaxTCSet<T>(List<LimitsRegions> limitRegions, double t0InCelsius)
        where T : RegionType, ILimitConstraint
    {
        // The point takes the largest possible Tc at this t0, so the position's ValidTemp supplies
        // MaxTC rather than any real Tc. Regions that report no ValidTemp are skipped.
        var refPointWithMaxTc = new OperatingPoint(t0InCelsius, double.MaxValue);

        // The order comes from the LimitConstraintAndMaxTc comparison, and an entry equal to one
        // already present is not added.
        var limitConstraintAndMaxTCSet = new SortedSet<LimitConstraintAndMaxTc>();

        foreach (var limitsRegions in limitRegions.Where(x => x.Type.Is<T>()).ToList())
        {
            var position = Limits.GetOPPositionRegardingLimitRegions(refPointWithMaxTc, limitsRegions);
            if (limitsRegions.Type.TryExtract(out T? type) && position.ValidTemp is not null)
            {
                var limitConstraintAndMaxTc = new LimitConstraintAndMaxTc(type.Constraint, (double)position.ValidTemp);
                limitConstraintAndMaxTCSet.Add(limitConstraintAndMaxTc);
            }
        }

        return limitConstraintAndMaxTCSet;
    }

    public int GetMinRegionConstraintBasedOnTC(SortedSet<LimitConstraintAndMaxTc> limitConstraintAndMaxTCSet, double tcInCelsius)
    {
        // Splits the set, in its own order, into the last entry with MaxTC below tc and the first
        // entry at or above it. Beyond either end the nearest entry's constraint is returned as
        // is. An empty set gives the default entry's constraint.
        var outsideRegionData = limitConstraintAndMaxTCSet.LastOrDefault(x => x.MaxTC < tcInCelsius);
        var insideRegionData = limitConstraintAndMaxTCSet.FirstOrDefault(x => x.MaxTC >= tcInCelsius);

        if (insideRegionData.Equals(default(LimitConstraintAndMaxTc)))
        {
            return outsideRegionData.LimitConstraint;
        }

        if (outsideRegionData.Equals(default(LimitConstraintAndMaxTc)))
        {
            return insideRegionData.LimitConstraint;
        }

        // Example: outside is (constraint 30, MaxTC 40), inside is (50, MaxTC 50), and tc is 45.
        // The gradient is 10 / 20 = 0.5, and the result is 30 + 5 / 0.5 = 40.
        var temperatureAndValueGradient = GetTemperatureAndConstraintGradient(outsideRegionData, insideRegionData);
        var interpolatedMinRegionConstraint = GetInterpolatedMinRegionConstraint(outsideRegionData, tcInCelsius, temperatureAndValueGradient);

        return interpolatedMinRegionConstraint;
    }

    public double GetTemperatureAndConstraintGradient(LimitConstraintAndMaxTc outsideRegionData, LimitConstraintAndMaxTc insideRegionData)
    {
        // Here outside MaxTC < tc ≤ inside MaxTC, so only the constraints can be equal. Equal
        // constraints make the gradient infinite, and the interpolation then returns the outside
        // constraint.
        return (insideRegionData.MaxTC - outsideRegionData.MaxTC) / (insideRegionData.LimitConstraint - outsideRegionData.LimitConstraint);
    }

    private static bool IsAnyOperatingPointInsideAnyRegion(IEnumerable<OperatingPoint> operatingPoints, IEnumerable<LimitsRegions> regions)
    {
        // Points arrive in Kelvin and are converted to Celsius before the check. Only the Inside
        // position counts.
        return regions.Any(region => operatingPoints
            .Any(operatingPoint => Limits
                .GetOPPositionRegardingLimitRegions(operatingPoint.Convert(UnitConverter.KelvinToCelsius), region)
                .OperatingPointLimitPosition == OperatingPointLimitPosition.Inside));
    }

    private static List<LimitsData> FilterLimitsDataByCapacityRegulation(List<LimitsData> limitsData, int crStep)
    {
        return limitsData.GroupBy(ld => new { ld.ProductId, ld.OperatingMode })
            .Select(g =>
            {
                if (g.Count() == 1 && g.First().CrStep == 100)
                {
                    return g.First();
                }

                // Each group holds one product and mode across all kept user modes. The highest
                // CrStep not above crStep wins: with steps 25, 50 and 100 and a crStep of 60, the
                // pick is 50. If every step is higher, the group's first record is kept, which is
                // the selected user mode's record when one exists.
                var selectedLimit = g.OrderByDescending(ld => ld.CrStep).FirstOrDefault(ld => ld.CrStep <= crStep);
                return selectedLimit ?? g.First();
            })
            .ToList();
    }

    private static List<LimitsData> FilterLimitsDataByUserMode(List<LimitsData> limitsData, UserMode selectedUserMode)
    {
        // Keeps the selected mode and every mode declared before it, nearest first: with A, B and
        // C declared and B selected, the order is B, A. Records are appended in that order, so
        // later first-record picks favour the selected mode. A value outside the enum keeps
        // nothing.
        var precededUserModes = Enum.GetValues<UserMode>()
            .Reverse()
            .SkipWhile(e => e != selectedUserMode)
            .ToList();

        var filteredLimitsData = new List<LimitsData>();
        foreach (var userMode in precededUserModes)
        {
            var limits = limitsData
                .Where(item => item.UserMode.Equals(userMode))
                .ToList();

            if (limits.Count != 0)
            {
                filteredLimitsData.AddRange(limits);
            }
        }

        return filteredLimitsData;
    }
    
    private static int GetInterpolatedMinRegionConstraint(LimitConstraintAndMaxTc outsideRegionData, double tc, double temperatureAndValueGradient)
    {
        // Halves round up: 40.5 gives 41, and -2.5 gives -2.
        return (int)Math.Round(
            outsideRegionData.LimitConstraint + (tc - outsideRegionData.MaxTC) / temperatureAndValueGradient,
            MidpointRounding.ToPositiveInfinity
        );
    }
}
