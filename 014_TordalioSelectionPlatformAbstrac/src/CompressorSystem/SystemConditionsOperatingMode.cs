using Tordalio.Selection.Platform.Abstractions.SystemConditions;
using Domain.Models;

namespace Tordalio.Selection.Platform.Abstractions.CompressorSystem;

/// <summary>
/// Represents a combined system condition and operating mode
/// </summary>
/// <param name="Conditions">The system conditions</param>
/// <param name="Mode">The operating mode</param>
public record SystemConditionsOperatingMode(ISystemConditions Conditions, OperatingMode Mode);
