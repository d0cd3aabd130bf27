namespace Tordalio.Selection.Platform.HELICOM.Inputs;

/// <summary>Mapped to BI <c>motorVersion</c> query parameter.</summary>
public enum HelicomMotorVersion
{
    /// <summary>
    /// Each member maps to the motorVersion query parameter; renaming alters what BI receives.
    /// </summary>
    V290,
    V325,
    V375,
    V425,
    V450,
    V500,
    V550,
}
