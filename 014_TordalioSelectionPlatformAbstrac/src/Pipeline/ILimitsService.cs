using Domain.Results;
using Domain.Models.BriroLixEntities;
using Domain.Models;
using Domain.Limits;
using Domain.Records;
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;

namespace Tordalio.Selection.Platform.Abstractions.Pipeline;

/// <summary>
/// Service for retrieving limit data for compressors based on their products and operating modes.
/// </summary>
public interface ILimitsService
{
    /// <summary>
    /// Get limits data for the given products and all 3 different operating modes.
    /// For dual compressors or two stage compressors, values or compressor one and compressor two are combined.
    /// </summary>
    Task<IList<LimitsData>> GetLimitsDataForAllOperatingModes(
        IEnumerable<ProductRefrigerant> productRefrigerants,
        UserMode userMode,
        int? crStep = null
    );

    /// <summary>
    /// Retrieves merged (and thereby smaller) limit regions as union of all given products limits with respect to crStep and userMode.
    /// Regions with the same constraints value are merged.
    /// </summary>
    Task<List<LimitsRegions>> GetLimitRegions(
        IReadOnlyCollection<ProductRefrigerant> productRefrigerants,
        UserMode userMode,
        OperatingMode operatingMode,
        int? crStep = null
    );

    /// <summary>
    /// Get the limit regions for the given products and user mode for minimum possibility of CR step.
    /// </summary>
    Task<IList<LimitsRegions>> GetLimitRegionsForMinCrStep(
        IReadOnlyCollection<ProductRefrigerant> productRefrigerants,
        UserMode userMode,
        OperatingMode operatingMode
    );

    /// <summary>
    /// Checks if any operating point is inside the limits region.
    /// </summary>
    /// <typeparam name="T">First region composition operator. Required as regional field in the record is limited to the source type and not the data.</typeparam>
    Task<bool> IsAnyOperatingPointInside<T>(
        IList<OperatingPoint> operatingPoints,
        ProductRefrigerant productRefrigerant,
        int crStep,
        UserMode userMode
    )
        where T : RegionType;

    /// <summary>
    /// Variant for two region types joined by the given composition operator.
    /// </summary>
    Task<bool> IsAnyOperatingPointInside<T1, T2>(
        CompositionOperator regionCompositionOperator,
        IList<OperatingPoint> operatingPoints,
        ProductRefrigerant productRefrigerant,
        int crStep,
        UserMode userMode
    )
        where T1 : RegionType
        where T2 : RegionType;

    /// <summary>
    /// Get the limit constraints and maximum allowed condensing temperature for the given operating point and the limits region.
    /// Only returns the result for the first region that contains the operating point.
    /// </summary>
    /// <typeparam name="T">Type of TCondensingLimit. Specified though this service should be region independent.</typeparam>
    /// <returns>The new constraintLimit and the max allowed TCondensingLimit.</returns>
    Task<Result<(int ConstraintLimit, double MaxAllowedTCondensingLimit)>> GetLimitConstraintAndMaxAllowedTc<T>(
        int constraintUserInput,
        ProductRefrigerant productRefrigerant,
        UserMode userMode,
        OperatingPoint operatingPoint
    )
         where T : RegionType, ILimitConstraint;

    /// <summary>
    /// Updates the compressor input with a new FI value. The CompressorSpeed can be MinValue, Maximum9Hz, and AverageValue.
    /// If capacity was set AverageValue the capacity will get updated.
    /// </summary>
    CompressorSystemInput UpdateInputWithNewFiFrequency(CompressorSystemInput input, int newFrequency);

    /// <summary>
    /// Returns the FI value for the input based on the compressor speed.
    /// </summary>
    int GetFiValueFromInput(CompressorSystemInput input);

    /// <summary>
    /// Returns the highest FI value allowed for the product.
    /// </summary>
    int GetMaxFiValueForProduct(Product product);
}
