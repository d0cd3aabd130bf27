using Domain.Models.BriroLixEntities;

namespace Tordalio.Selection.Platform.Abstractions.Repositories;

/// <summary>
/// Read access to hint data kept per product.
/// </summary>
public interface IHintsRepository
{
    /// <summary>
    /// Retrieves the first position hints for a specific product ID.
    /// </summary>
    /// <param name="productId">The ID of the product for which to retrieve hints.</param>
    /// <param name="refrigerantCode">The refrigerant code used to filter hints specific to a particular refrigerant.</param>
    /// <returns>A task that returns the hints associated with the product.</returns>
    Task<FirstPositionHintsForProduct> GetFirstPositionHint(int productId, string refrigerantCode);

    /// <summary>
    /// Retrieves the second position hints for a specific product ID.
    /// </summary>
    /// <param name="productId">The ID of the product for which to retrieve hints.</param>
    /// <returns>A task that returns the hints associated with the product.</returns>
    Task<SecondPositionHintsForProduct> GetSecondPositionHint(int productId);
}
