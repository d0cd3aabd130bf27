namespace Tordalio.Selection.Platform.Utils;

/// <summary>
/// Both CR limits are inclusive, so 25 and 100 are themselves allowed CR values.
/// </summary>
public static class CSConstants
{
    /// <summary>
    /// Minimum value allowed in the CR table
    /// </summary>
    public const int MinCR = 25;

    /// <summary>
    /// Maximum value allowed in the CR table
    /// </summary>
    public const int MaxCR = 100;

    /// <summary>
    /// If cooling capacity is below this value, assume it is 0.
    /// </summary>
    public const int MaxCoolingCapacity = 1;

}
