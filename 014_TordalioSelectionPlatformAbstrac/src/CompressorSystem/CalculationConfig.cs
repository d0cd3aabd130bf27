using Domain.Models;

namespace Tordalio.Selection.Platform.Abstractions.CompressorSystem;

/// <summary>
/// Input for the selection run; CapacityRequest is read in the units and meaning of the chosen
/// CalculationMode, so both must be set together.
/// </summary>
public record CalculationConfig
{
    /// <summary>
    /// Modus which defines the prioritization of operating conditions or inputs,
    /// which inputs are limitted to specific values
    /// Example: what is the max./min. condensing temperature reachable with input_variation 1
    /// </summary>
    public CalculationMode CalculationMode { get; set; } = default;

    /// <summary>
    /// Capacity in specific mode, in [kW]
    /// </summary>
    public double CapacityRequest { get; set; } = default;
}
