/*
 * Identifies a refrigerant by code plus an optional oil suffix.
 */
namespace Tordalio.Selection.Platform.Abstractions.CompressorSystem;

public record RefrigerantData
{
    public string Code { get; set; } = string.Empty;

    /// <summary>
    /// Case-sensitive exact match, so "r744" gives false.
    /// </summary>
    public bool IsRefrigerantCO2 => Code == "R744";

    public char? OilSuffix { get; set; } = null;
}
