namespace Tordalio.Selection.Platform.HELICOM.Inputs;

/// <summary>
/// Which slider variable is sent to BI as <c>slider</c> + <c>sliderValue</c>.
/// When <c>sliderValue</c> is omitted the script applies application-specific defaults.
/// </summary>
public enum HelicomSlider
{
    /// <summary>
    /// Choice of slider selects which variable sliderValue applies to; without a value BI uses
    /// defaults.
    /// </summary>
    ViSlider,

    /// <summary>Evaporating condensing pressure ratio slider.</summary>
    CRSlider,
}
