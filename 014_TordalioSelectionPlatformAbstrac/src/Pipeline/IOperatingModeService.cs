using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Domain.Results;
using Domain.Limits;
using Domain.Models.BriroLixEntities;
using Domain.Models;
using Domain.Records;

namespace Tordalio.Selection.Platform.Abstractions.Pipeline;

/// <summary>
/// Service for handling operating modes in the selection process.
/// </summary>
public interface IOperatingModeService
{
    /// <summary>
    /// Finds valid operating mode (free cooling, partial_heat_recovery, heat_recovery) per product refrigerant and operating point.
    /// </summary>
    /// <param name="productRefrigerants">Array of product refrigerants to check.</param>
    /// <param name="operatingPoint">The operating point to validate.</param>
    /// <param name="settings">Capacity regulation settings with product inverter information.</param>
    /// <param name="referenceTemperature">reference unit the TCTarget is given with t0/te.</param>
    /// <param name="condensingPressure">Condensing pressure/ user input in user unit.</param>
    /// <param name="condenserOutletTemperature">Min temperature after the condenser/ TCTarget with user input in user unit.</param>
    /// <param name="capacityRegulation">Motor frequency range as in FI in Hz.</param>
    Task<IEnumerable<(ProductRefrigerant productRefrigerant, Result result)>> FindValidOperatingModePerProduct(
        ProductRefrigerant[] productRefrigerants,
        OperatingPoint operatingPoint,
        Settings settings,
        ReferenceTemperature referenceTemperature,
        double condensingPressure,
        double condenserOutletTemperature,
        int capacityRegulation
    );

    /// <summary>
    /// Checks, whether at least one operating point is inside any limit region for any of the given operating modes.
    /// Skips regions with insufficient limit constraints (e.g., MaxCondensingTemperature == ToL, ToO_min == 0).
    /// </summary>
    bool AreAnyOperatingPointsInsideAnyOperatingMode(
        Product product,
        IList<LimitsData> limitsData,
        IList<OperatingPoint> operatingPoints,
        IList<OperatingMode> operatingModesToCheck,
        int capacityRegulation
    );

    /// <summary>
    /// Check if the operating point is outside the limit region and if it is, provide the appropriate error message to the user
    /// </summary>
    Result ValidateWhenOpOutsideOfLimitRegion(
        OperatingPointLimitStatus operatingPointPosition,
        double condensingPressure,
        double condenserOutletTemperature,
        ReferenceTemperature referenceTemperature,
        UnitSystem unitSystem
    );

    /// <summary>
    /// Checks if any operating point is outside the limits region for limited operating modes.
    /// </summary>
    Result ValidateTranscriticalOperatingPoint(
        LimitsRegions limitRegion,
        double p0Bar,
        double pcBar,
        UnitSystem unitSystem
    );

    /// <summary>
    /// Get limit regions that match the capacity regulation and motor version.
    /// </summary>
    IReadOnlyList<LimitsRegions> GetLimitRegionsForSelectedCrAndMotorVersion(
        List<LimitsRegions> limitRegions,
        int capacityRegulation,
        int motorVersion
    );

    /// <summary>
    /// Checks if all operating points are inside any of the given limit regions.
    /// Skips any region with the insufficient limits.
    /// </summary>
    bool AreAllOperatingPointsInsideAnyLimitRegion(
        IList<OperatingPoint> operatingPoints,
        IReadOnlyList<LimitsRegions> limitRegions
    );

    /// <summary>
    /// Returns operating modes that can be used on this module
    /// </summary>
    OperatingMode[] GetValidOperatingModesForModule();
}
