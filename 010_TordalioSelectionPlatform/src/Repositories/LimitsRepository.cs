/*
 * Reads limits data from the products' loaded refrigerant entries and narrows it by refrigerant
 * code, user mode and, optionally, capacity regulation step. The region lookups build on that
 * shared filter to pick one limits entry for an operating mode. The inside check converts
 * operating points from Kelvin to Celsius before testing them against the matching regions.
 */
using Tordalio.Selection.Platform.DbContexts;
using Tordalio.Selection.Platform.Enums;
using Domain.Limits;
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Domain.Records;
using Domain.Utils;
using Microsoft.EntityFrameworkCore;

namespace Tordalio.Selection.Platform.Repositories
{
    public class LimitsRepository : ILimitsRepository
    {
        private readonly IDbContext _dbContext;

        public LimitsRepository(IDbContext dbContext)
        {
            _dbContext = dbContext;
        }

        /// <summary>
        /// The work is synchronous and the list is wrapped with Task.FromResult; with no crStep,
        /// every capacity regulation step is kept.
        /// </summary>
        public Task<IList<LimitsData>> GetLimitsDataForAllOperatingModes(IEnumerable<Product> products, string refrigerantCode, UserMode userMode, double? crStep = null)
        {
            var limitsData = products.SelectMany(x => x.ProductRefrigerants.Where(y => y.Refrigerant.Code == refrigerantCode).SelectMany(c => c.LimitsData)).ToList();

            limitsData = FilterLimitsDataByUserMode(limitsData, userMode);

            if (crStep is not null)
            {
                limitsData = FilterLimitsDataByCapacityRegulation(limitsData, crStep.Value);
            }

            return Task.FromResult<IList<LimitsData>>(limitsData);
        }

        public async Task<List<LimitsRegions>> GetLimitRegions(IEnumerable<Product> products, double crStep, string refrigerantCode, UserMode userMode, OperatingMode operatingMode)
        {
            // After the crStep filter there is at most one entry per product name and operating
            // mode; null is returned when none matches the operating mode.
            var limitsData = (await GetLimitsDataForAllOperatingModes(products, refrigerantCode, userMode, crStep)).Where(ld => ld.ProductRefrigerant.OperatingMode.Equals(operatingMode)).ToList();

            return limitsData.FirstOrDefault()?.LimitsRegions;
        }
        public async Task<IList<LimitsRegions>> GetLimitRegionsForMinCrStep(IEnumerable<Product> products, string refrigerantCode, UserMode userMode, OperatingMode operatingMode)
        {
            // All steps remain here, and ascending order makes the first entry the smallest
            // CrStep, so steps 100, 25, 50 yield the 25 entry.
            var limitsData = (await GetLimitsDataForAllOperatingModes(products, refrigerantCode, userMode)).Where(ld => ld.ProductRefrigerant.OperatingMode.Equals(operatingMode)).OrderBy(ld => ld.CrStep).ToList();

            return limitsData.FirstOrDefault()?.LimitsRegions;
        }

        public async Task<bool> IsAnyOperatingPointInside(string limitRegionType, LimitsRegionDetectionType limitsRegionDetection, IList<OperatingPoint> operatingPoints, OperatingMode operatingMode, Product product, double crStep, string refrigerant, UserMode userMode)
        {
            var generalLimits = await GetLimitRegions(new List<Product>() { product }, crStep, refrigerant, userMode,operatingMode);
            if (generalLimits == null) return false;

            List<LimitsRegions> filteredRegions;
            // The detection type selects exact, prefix, substring or case-insensitive substring
            // matching of RegionType; any other value yields false.
            switch (limitsRegionDetection)
            {
                case LimitsRegionDetectionType.Regular:
                    filteredRegions = generalLimits.Where(lr => lr.RegionType == limitRegionType).ToList();
                    break;
                case LimitsRegionDetectionType.StartsWithRegularExpression:
                    filteredRegions = generalLimits.Where(lr => lr.RegionType.StartsWith(limitRegionType)).ToList();
                    break;
                case LimitsRegionDetectionType.ContainsRegularExpression:
                    filteredRegions = generalLimits.Where(lr => lr.RegionType.Contains(limitRegionType)).ToList();
                    break;
                case LimitsRegionDetectionType.ContainsAndIgnore:
                    filteredRegions = generalLimits.Where(lr => lr.RegionType.Contains(limitRegionType, StringComparison.OrdinalIgnoreCase)).ToList();
                    break;

                default: return false;
            }

            if (filteredRegions.Count == 0) return false; // nema takvih regiona

            // True as soon as one converted point lies inside one of the filtered regions.
            return filteredRegions.Any(region => operatingPoints.Any(operatingPoint => operatingPoint.Convert(UnitConverter.KelvinToCelsius).GetOPPositionRegardingLimitRegions(region).OperatingPointLimitPosition == OperatingPointLimitPosition.InLimitRegion));
        }
        /// <summary>
        /// Reduces each product name and operating mode group to exactly one entry: the highest
        /// CrStep at or below crStep, or the group's first entry when none qualifies. For steps 25,
        /// 50, 100 and crStep 60 the 50 entry is kept; with crStep 10 none qualifies, so the first
        /// entry in list order is kept.
        /// </summary>
        private static List<LimitsData> FilterLimitsDataByCapacityRegulation(List<LimitsData> limitsData, double crStep)
        {
            var groupedByProductNameAndOperatingMode = limitsData.GroupBy(ld => new
            {
                ld.ProductRefrigerant.Product.ProductName,
                ld.ProductRefrigerant.OperatingMode
            });

            var filteredData = groupedByProductNameAndOperatingMode.Select(g =>
            {
                LimitsData? filteredItem;
                if (g.Count() != 1 || (g.First().CrStep != 100))
                {
                    filteredItem = g.OrderByDescending(ld => ld.CrStep)
                    .FirstOrDefault(ld => ld.CrStep <= crStep);
                    if (filteredItem == null)
                    {
                        return g.First();
                    }
                }
                else
                {
                    filteredItem = g.First();
                }
                return filteredItem;
            }).ToList();

            return filteredData;
        }

        private static List<LimitsData> FilterLimitsDataByUserMode(List<LimitsData> limitsData, UserMode selectedUserMode)
        {
            // Enum.GetValues orders values by underlying value, so reversing and skipping up to
            // the selected mode keeps it and every lower-valued mode. For example, values 0, 1, 2
            // with 1 selected give 1, 0. An undefined mode yields an empty list.
            var selectedAndHigherUserModes = Enum.GetValues<UserMode>().Reverse().SkipWhile(e => e != selectedUserMode).ToList();

            var resultLimitsData = new List<LimitsData>();

            // Entries are appended mode by mode, so the selected mode's entries come first.
            foreach (var userMode in selectedAndHigherUserModes)
            {
                var userModeFilteredList = limitsData.Where(item => item.UserMode.Equals(userMode)).ToList();

                if (userModeFilteredList.Count != 0)
                {
                    resultLimitsData.AddRange(userModeFilteredList);
                }
            }

            return resultLimitsData;
        }
    }
}
