using System.Diagnostics.CodeAnalysis;

namespace Tordalio.Selection.Platform.Abstractions.CompressorSystem;

/// <summary>
/// Immutable-style record carrying aggregate data about a refrigerant system; value equality
/// applies because it is a record.
/// </summary>
public record RefrigerantSystemInfo
{
    /// <summary>
    /// Gets or sets the total nominal displacement of the refrigerant system.
    /// </summary>
    public required double TotalNominalDisplacement { get; set; }
}
