namespace Tordalio.Selection.Platform.Abstractions.Pipeline;

using Domain.Models;

/// <summary>
/// Looks up CR information and types using nullable inputs.
/// </summary>
public interface IDbMigratorService
{
    /// <summary>
    /// Retrieves the CRProductInformation ID based on the provided CR number and series.
    /// </summary>
    string? GetCRProductInformationId(int? cr, Series? series);

    /// <summary>
    /// Determines the CR type based on the provided CR number, CR stepless number, and series.
    /// </summary>
    /// <param name="cr">The CR number.</param>
    CRType? GetCRType(int? cr, int? crSteplessMin, Series? series);
}
