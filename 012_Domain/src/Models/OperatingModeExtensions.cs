using Domain.Limits;

namespace Domain.Models;

public static class OperatingModeExtensions
{
    /// <summary>
    /// Series that use OperatingMode.TRANSCRITICAL as an internal runtime marker
    /// while still requiring their stored/public operating mode to be OperatingMode.STANDARD.
    /// </summary>
    public static bool IsTranscritical(this Series series) => series
        is Series.STDCO2TRANS
        or Series.VARISPDTRANS
        or Series.Zx_WSLB;

    /// <summary>
    /// Converts a runtime operating mode to the value expected by stored limit maps.
    /// </summary>
    public static OperatingMode ResolveStoredOperatingMode(this OperatingMode runtimeMode, Series series)
    {
        // Only the listed transcritical series are mapped back to STANDARD. Every other
        // combination passes through unchanged, including TRANSCRITICAL on a series outside that
        // list.
        if (runtimeMode == OperatingMode.TRANSCRITICAL && series.IsTranscritical())
            return OperatingMode.STANDARD;

        return runtimeMode;
    }

    /// <summary>
    /// A capacity regulation below 100 % can only be run in the standard operating mode (or when
    /// the mode is left to the selection); every mode runs at 100 %.
    /// </summary>
    public static bool IsCompatibleWithCapacityRegulation(this OperatingMode operatingMode, int capacityRegulation) =>
        capacityRegulation == 100 || operatingMode is OperatingMode.AUTO or OperatingMode.STANDARD;
}
