/*
 * Carries compressor inverter settings: a type fixed once initialized and a settable frequency in
 * hertz.
 */
using Domain.Models;

namespace Tordalio.Selection.Platform.Abstractions.CompressorSystem;

public record FrequencyInverterConfig
{
    public FrequencyInverterType Type { get; init; } = default;

    /// <summary>
    /// Frequency in [Hz]
    /// </summary>
    public double Frequency { get; set; } = default;
}
