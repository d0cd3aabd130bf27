/*
 * Selects and validates operating modes. It finds a valid mode per product for an operating point,
 * checks points against limits data across modes, and validates points lying outside a limit
 * region. It also picks the limit region matching a selected motor and lists the modes valid for
 * the module.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.Results;
using Domain.Limits;
using Domain.Models;
using Domain.Models.BriroLixEntities;

namespace Tordalio.Selection.Platform.Services
{
    public interface IOperatingModeService
    {
        /// <summary>
        /// Each tuple pairs a product with a Result-wrapped operating mode rather than a bare mode.
        /// </summary>
        Task<IEnumerable<(Product Product, Result<OperatingMode> OpMode)>> FindValidOperatingModePerProduct(
            Product[] products,
            Domain.Records.OperatingPoint operatingPoint,
            OperatingMode[] operatingModesToCheck,
            Settings settings, ReferenceTemperature referenceTemperature,
            double condensingPressure,
            double condenserOutletTemperature, int capacityRegulation);

        /// <summary>
        /// This check is synchronous, unlike the per-product search, and returns a plain bool.
        /// </summary>
        bool AreAnyOperatingPointsInsideAnyOperatingMode(Product product,
            IList<LimitsData> limitsData,
            IList<Domain.Records.OperatingPoint> operatingPoints,
            IList<OperatingMode> operatingModesToCheck);

        Result ValidateWhenOpOutsideOfLimitRegion(
            OperatingPointLimitStatus operatingPointPosition,
            double condensingPressure,
            double condenserOutletTemperature,
            ReferenceTemperature referenceTemperature,
            UnitSystem unitSystem);

        LimitsRegions GetLimitRegionForSelectedMotor(Product selectedProduct, List<LimitsRegions> limitRegions);
        OperatingMode[] GetValidOperatingModesForModule();
    }
}
