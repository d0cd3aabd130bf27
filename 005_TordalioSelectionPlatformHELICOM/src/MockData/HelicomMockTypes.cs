// Mock data types for the HELICOM platform, loaded from MockData/helicom-products.json.

namespace Tordalio.Selection.Platform.HELICOM.MockData;

/// <summary>
/// Tuning parameters read from the bundled JSON; members marked required must be present in each
/// entry or deserialization fails.
/// </summary>
public record HelicomTuning
{
    // --- Displacement / heat exchangers ---
    public required double V_s { get; init; }
    public required double Beta { get; init; }
    public required double AU_su_n { get; init; }
    public required double AU_ex_n { get; init; }
    public required double AU_amb { get; init; }

    // --- Leakage ---
    public required double mDotN { get; init; }
    public required double A_leak { get; init; }
    /// <summary>
    /// Defaults to 0 when the entry omits it.
    /// </summary>
    public double bendingParam { get; init; } = 0;  // RVC-specific (2D bending-suction)

    // --- Losses ---
    public required double rvIn { get; init; }
    public required double Alpha { get; init; }
    public required double W_dot_loss_0 { get; init; }
    public required double C_loss { get; init; }
    public required double Eta { get; init; }       // motor efficiency
    public required double dEx { get; init; }
    /// <summary>
    /// Not required, so a missing value reads as 0.
    /// </summary>
    public double Motor { get; init; }              // nominal motor-load fraction
}

/// <summary>
/// One catalog entry; ProductName is the lookup key.
/// </summary>
public record HelicomProduct
{
    public required string ProductName { get; init; }
    public required HelicomTuning Tuning { get; init; }
}
