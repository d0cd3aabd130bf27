namespace Tordalio.Selection.Platform.Utils;

/// <summary>
/// Expressed as a fraction, so 0.05 corresponds to 5 percent.
/// </summary>
public static class RadiationConstants
{
    /// <summary>
    /// Factor to be used in CMP radiation calculations when no explicit factor is declared
    /// </summary>
    public const double DefaultFactor = 0.05;
}
