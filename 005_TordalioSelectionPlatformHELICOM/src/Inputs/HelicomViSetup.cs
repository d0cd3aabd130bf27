namespace Tordalio.Selection.Platform.HELICOM.Inputs;

/// <summary>
/// BI <c>viSetup</c> enum (questions mode on BI; our API always sends answers).
/// </summary>
public enum HelicomViSetup
{
    /// <summary>
    /// Single-letter members are sent as viSetup answers, so names must stay as BI expects.
    /// </summary>
    C,
    E,
    H,
    M,
    P,
}
