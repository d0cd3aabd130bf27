/*
 * Lists the standard, eco and booster operating modes in a fixed order for piston compressors.
 */
using Domain.Models;

namespace Tordalio.Selection.Platform.Utils;

public static class PistonCompressorConstants
{
    public static readonly OperatingMode[] OperatingModes =
        [
            OperatingMode.STANDARD,
            OperatingMode.ECO,
            OperatingMode.BOOSTER
        ];
}
