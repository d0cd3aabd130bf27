/*
 * Holds a refrigerant code; IsRefrigerantCO2 is true only for exactly "R744".
 */
namespace Tordalio.Selection.Platform.Abstractions.CompressorSystem;
public record Refrigerant
{
    public string Code { get; set; } = string.Empty;
    public bool IsRefrigerantCO2 => Code == "R744";
}
