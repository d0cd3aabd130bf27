using Domain.Models;

namespace Tordalio.Selection.Platform.Abstractions.CompressorSystem;

/// <summary>
/// Motor is required, so a CompressorData cannot be created without choosing a motor.
/// </summary>
public record CompressorData
{
    /// <summary>
    /// Series like eco, plus
    /// </summary>
    public Series Series { get; set; } = default;

    public required Motor Motor { get; init; }

    /// <summary>
    /// Capacity regulation of compressor e.g COPELAND digital scroll
    /// in [%], eg. 10% => 10
    /// </summary>
    public int CapacityRegulation { get; set; } = default;
}
