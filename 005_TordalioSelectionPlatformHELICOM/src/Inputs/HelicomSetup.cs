namespace Tordalio.Selection.Platform.HELICOM.Inputs;

/// <summary>
/// Mapped HELICOM compressor configuration.
/// </summary>
public record HelicomSetup
{
    /// <summary>HELICOM slider — Vi or CR.</summary>
    public HelicomSlider Slider { get; set; }

    /// <summary>Specified Vi from the variant. Always populated.</summary>
    public double ViSetup { get; set; }

    /// <summary>Specified Vi from the alternative variant, when one exists.
    /// Set only for CR; null on Vi.</summary>
    public double? ViAlternative { get; set; }

    /// <summary>Motor version — 290, 325, 375, 425, 450, 500 or 550.</summary>
    public int MotorVersion { get; set; }

    /// <summary>Geometric volume displacement — 805 (Size 0) or 910 (Size 5).</summary>
    public int VolumeDisplacement { get; set; }
}
