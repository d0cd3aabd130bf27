/*
 * Refrigerant code strings. CO2 and R744 hold the same value, so a comparison against either
 * constant matches the same code.
 */
namespace Tordalio.Selection.Platform.Utils;

public static class RefrigerantCodes
{
    public const string R290 = "R290";
    public const string R1270 = "R1270";
    public const string R744 = "R744";
    public const string R22 = "R22";
    public const string CO2 = "R744";
    public const string R404A = "R404A";
    public const string R407C = "R407C";
}
