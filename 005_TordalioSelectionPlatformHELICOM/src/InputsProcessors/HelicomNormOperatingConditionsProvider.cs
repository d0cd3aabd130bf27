using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.OperatingConditionsProcessors;
using Domain.Models;

namespace Tordalio.Selection.Platform.HELICOM.InputsProcessors;

/// <summary>
/// HELICOM has no norm operating point. Operating conditions pass through unchanged.
/// </summary>
public class HelicomNormOperatingConditionsProvider : INormOperatingConditionsProvider
{
    /// <summary>
    /// Returns the same instance it receives, so callers share it with the input rather than
    /// getting a copy.
    /// </summary>
    public OperatingConditions GetNormOperatingConditions(
        OperatingConditions operatingConditions,
        UnitSystem unitSystem,
        OperatingMode operatingMode)
    {
        return operatingConditions;
    }
}
