/*
 * Operating-mode checks for HELICOM that let everything through. Every product is paired with
 * success, every operating point counts as inside any mode or limit region, and every validation
 * succeeds. Limit regions are passed through without filtering, and only the standard operating
 * mode is offered.
 */
using Domain.Limits;
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Domain.Records;
using Domain.Results;
using Domain.Utils;
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.Pipeline;

namespace Tordalio.Selection.Platform.HELICOM.Services;

public class HelicomOperatingModeService : IOperatingModeService
{
    public Task<IEnumerable<(ProductRefrigerant, Result)>> FindValidOperatingModePerProduct(
        ProductRefrigerant[] productRefrigerants,
        OperatingPoint operatingPoint,
        Settings settings,
        ReferenceTemperature referenceTemperature,
        double condensingPressure,
        double condenserOutletTemperature,
        int capacityRegulation)
    {
        // Select is lazy and filters nothing. Each product refrigerant is paired with its own
        // success result, and an empty array gives an empty sequence.
        return Task.FromResult(productRefrigerants.Select(pr => (pr, Result.Success())));
    }

    public bool AreAnyOperatingPointsInsideAnyOperatingMode(
        Product product,
        IList<LimitsData> limitsData,
        IList<OperatingPoint> operatingPoints,
        IList<OperatingMode> operatingModesToCheck,
        int capacityRegulation)
    {
        // No operating-envelope checks for an external (HELICOM mock) unit
        return true;
    }

    public Result ValidateWhenOpOutsideOfLimitRegion(
        OperatingPointLimitStatus operatingPointPosition,
        double condensingPressure,
        double condenserOutletTemperature,
        ReferenceTemperature referenceTemperature,
        UnitSystem unitSystem)
    {
        // Succeeds for any limit status, pressure or temperature, so no operating point is
        // rejected here.
        return Result.Success();
    }

    public Result ValidateTranscriticalOperatingPoint(LimitsRegions limitRegion, double p0Bar, double pcBar, UnitSystem unitSystem)
    {
        // No transcritical validation for an external (HELICOM mock) unit
        return Result.Success();
    }

    public LimitsRegions GetLimitRegionForSelectedMotor(Product selectedProduct, List<LimitsRegions> limitRegions)
    {
        // Ignores the selected product and takes the first region. An empty list yields a new
        // default LimitsRegions rather than null.
        return limitRegions.FirstOrDefault() ?? new LimitsRegions();
    }

    public IReadOnlyList<LimitsRegions> GetLimitRegionsForSelectedCrAndMotorVersion(List<LimitsRegions> limitRegions, int capacityRegulation, int motorVersion)
    {
        // Returns the same list unchanged, whatever the capacity regulation and motor version.
        return limitRegions;
    }

    public bool AreAllOperatingPointsInsideAnyLimitRegion(
        IList<OperatingPoint> operatingPoints,
        IReadOnlyList<LimitsRegions> limitRegions)
    {
        // No limit-region checks for an external (HELICOM mock) unit
        return true;
    }

    public OperatingMode[] GetValidOperatingModesForModule()
    {
        // The external (HELICOM mock) unit only drives a constant-speed compressor.
        return [OperatingMode.STANDARD];
    }
}
