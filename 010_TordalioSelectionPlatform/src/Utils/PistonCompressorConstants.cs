using Domain.Models;

namespace Tordalio.Selection.Platform.Utils;

public static class PistonCompressorConstants
{
    /// <summary>
    /// Static readonly array; callers can still overwrite its elements, changing the modes for
    /// everyone.
    /// </summary>
    public static readonly OperatingMode[] OperatingModes =
        [
            OperatingMode.HeatPump_StandardCondensing,
            OperatingMode.LowTemperature_Brine,
            OperatingMode.LowTemperature_Water
        ];
}
