namespace Tordalio.Selection.Platform.HELICOM.Inputs;

/// <summary>
/// BI <c>volumeDisplacement</c> integer enum. 0 and 5 are valid; 6 is defined in the UI but not in the CSV
/// (BI returns an invalid-selection-combination error for it).
/// </summary>
public enum HelicomVolumeDisplacement
{
    /// <summary>
    /// Explicit values matter because the integer itself goes to BI; only 0 and 5 are defined.
    /// </summary>
    Size0 = 0,
    Size5 = 5,
}
