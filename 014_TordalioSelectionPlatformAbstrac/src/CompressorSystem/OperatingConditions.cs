using Domain.Models;

namespace Tordalio.Selection.Platform.Abstractions.CompressorSystem;

/// <summary>
/// Each temperature value below is only meaningful together with its mode enum; the defaults leave
/// every mode at its zero value and every temperature at 0.
/// </summary>
public record OperatingConditions
{
    public SuperheatMode SuperheatMode { get; set; } = default;

    public SubcoolingMode SubcoolingMode { get; set; } = default;

    public EcoMode EcoMode { get; set; } = default;

    public UsefulSuperheatMode UsefulSuperheatMode { get; set; } = default;

    public ReferenceTemperature ReferenceTemperature { get; set; } = default;

    /// <summary>
    /// Superheat in [K]
    /// depends on SuperheatMode
    /// </summary>
    public double SuperheatModeTemperature { get; set; } = default;

    /// <summary>
    /// Subcooling in [K]
    /// depends on SubcoolingMode
    /// </summary>
    public double SubcoolingModeTemperature { get; set; } = default;

    /// <summary>
    /// Liquid separator temperature/ Intermediate temperature in [K]
    /// depends on EcoMode
    /// </summary>
    public double SubcoolerModeTemperature { get; set; } = default;

    /// <summary>
    /// Superheat at compressor inlet in [K]
    /// </summary>
    public double UsefulSuperheat { get; set; } = default;

    /// <summary>
    /// Maximum compressor outlet temperature in [°C]
    /// </summary>
    public double MaxOutletTemperature { get; set; } = default;

    /// <summary>
    /// Kept separate from MaxOutletTemperature; setting one does not adjust the other.
    /// </summary>
    public AdditionalCoolingMode AdditionalCoolingMode { get; set; } = default;
}
