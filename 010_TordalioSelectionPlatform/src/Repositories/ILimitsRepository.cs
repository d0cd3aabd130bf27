/*
 * Asynchronous lookups of limit data and limit regions for products. Each lookup is keyed by
 * refrigerant code and user mode, and in most methods also by operating mode and
 * capacity-regulation step.
 */
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Domain.Records;

namespace Tordalio.Selection.Platform.Repositories;

public interface ILimitsRepository
{
    /// <summary>
    /// crStep is optional here. GetLimitRegions requires it, and GetLimitRegionsForMinCrStep takes
    /// none.
    /// </summary>
    Task<IList<LimitsData>> GetLimitsDataForAllOperatingModes(IEnumerable<Product> products, string refrigerantCode,
        UserMode userMode, double? crStep = null);

    Task<List<LimitsRegions>> GetLimitRegions(IEnumerable<Product> products, double crStep, string refrigerantCode,
        UserMode userMode, OperatingMode operatingMode);

    Task<IList<LimitsRegions>> GetLimitRegionsForMinCrStep(IEnumerable<Product> products, string refrigerantCode,
        UserMode userMode, OperatingMode operatingMode);

    /// <summary>
    /// Works on a single product and a list of operating points and reduces the outcome to one
    /// bool.
    /// </summary>
    Task<bool> IsAnyOperatingPointInside(
        string limitRegionType,
        LimitsRegionDetectionType limitsRegionDetection,
        IList<OperatingPoint> operatingPoints,
        OperatingMode operatingMode,
        Product product,
        double crStep,
        string refrigerant,
        UserMode userMode);
}
