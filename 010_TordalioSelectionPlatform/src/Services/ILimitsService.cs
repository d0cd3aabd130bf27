/*
 * Queries limits data and limit regions for products, refrigerant and user mode, and tests
 * operating points against region types passed as generic parameters. Region tests come in a
 * single-type form and a two-type form joined by a composition operator. Three synchronous helpers
 * work on sorted sets of limit constraint and max TC pairs, taking temperatures in Celsius.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Tordalio.Selection.Platform.CompressorSystem;
using Domain.Limits;
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Domain.Records;

namespace Tordalio.Selection.Platform.Services
{
    public interface ILimitsService
    {
        /// <summary>
        /// crStep is optional and defaults to null, so callers can leave it out.
        /// </summary>
        Task<IList<LimitsData>> GetLimitsDataForAllOperatingModes(IEnumerable<Product> products, string refrigerantCode, UserMode userMode, int? crStep = null);
        Task<List<LimitsRegions>> GetLimitRegions(IEnumerable<Product> products, int crStep, string refrigerantCode, UserMode userMode, OperatingMode operatingMode);
        /// <summary>
        /// Unlike GetLimitRegions, this takes no CR step argument.
        /// </summary>
        Task<IList<LimitsRegions>> GetLimitRegionsForMinCrStep(IEnumerable<Product> products, string refrigerantCode, UserMode userMode, OperatingMode operatingMode);

        Task<bool> IsAnyOperatingPointInside<T>(IList<OperatingPoint> operatingPoints, OperatingMode operatingMode, Product product, int crStep, string refrigerant, UserMode userMode) where T : RegionType;

        Task<bool> IsAnyOperatingPointInside<T1, T2>(
            CompositionOperator regionCompositionOperator,
            IList<OperatingPoint> operatingPoints, OperatingMode operatingMode,
            Product product, int crStep, string refrigerant, UserMode userMode) where T1 : RegionType where T2 : RegionType;
        int GetMinRegionConstraintBasedOnTC(SortedSet<LimitConstraintAndMaxTc> limitRegionConstraintAndMaxAllowedTCSet, double tcInCelsius);
        /// <summary>
        /// T must satisfy both RegionType and ILimitConstraint, and the t0 value is passed in
        /// Celsius.
        /// </summary>
        SortedSet<LimitConstraintAndMaxTc> GetLimitConstraintAndMaxTCSet<T>(List<LimitsRegions> limitRegions, double t0InCelsius) where T : RegionType, ILimitConstraint;
        /// <summary>
        /// Takes one outside-region pair and one inside-region pair and returns a double gradient
        /// between them.
        /// </summary>
        double GetTemperatureAndConstraintGradient(LimitConstraintAndMaxTc outsideRegionData, LimitConstraintAndMaxTc insideRegionData);
    }
}
