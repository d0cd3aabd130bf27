using Domain.Models;

namespace Tordalio.Selection.Platform.Abstractions.CompressorSystem;

public record ElectricityGrid
{
    public GridFrequency Frequency { get; set; } = default;

    /// <summary>
    /// Grid specific output voltage in [V]
    /// </summary>
    public int Voltage { get; set; } = 0;

    /// <summary>
    /// Any frequency other than 50 Hz falls back to 460 V.
    /// </summary>
    public double NominalVoltage => Frequency == GridFrequency.Hz50 ? 400 : 460;

    /// <summary>
    /// Grid specific current correction factor
    /// </summary>
    public double CurrentFactor => Voltage == 0 ? 1 : NominalVoltage / Voltage;
}
