using Domain.Models.BriroLixEntities;
using Domain.Models;

namespace Tordalio.Selection.Platform.Abstractions.Repositories;

/// <summary>
/// Read access to products, the refrigerants assigned to them and module support.
/// </summary>
public interface IProductsRepository
{
    /// <summary>
    /// Lists the motor versions that are available for a given product refrigerant.
    /// </summary>
    Task<IReadOnlyList<int>> GetAvailableMotorVersions(ProductRefrigerant productRefrigerant);

    /// <summary>
    /// Retrieves the oil suffix for a given product, refrigerant code, and module.
    /// </summary>
    Task<char?> GetOilSuffixForProduct(string refrigerantCode, string module);

    /// <summary>
    /// Retrieves an existing product by name, including its related entities.
    /// </summary>
    Task<Product> GetProductByName(string productName);

    /// <summary>
    /// Checks if a product with the specified name exists asynchronously.
    /// </summary>
    Task<bool> ProductExistsAsync(string productName);

    /// <summary>
    /// Retrieves all ProductRefrigerant entities matching the specified product name and refrigerant code,
    /// including fully loaded related entities.
    /// </summary>
    Task<ProductRefrigerant[]> GetProductRefrigerantsByProductAndRefrigerant(string productName, string refrigerantCode);

    /// <summary>
    /// Retrieves ProductRefrigerant records for a specific module, refrigerant code, and series,
    /// including fully loaded related entities.
    /// </summary>
    Task<List<ProductRefrigerant>> GetProductRefrigerantsForCapacitySpec(string module, string refrigerantCode, Series series);

    /// <summary>
    /// Checks if a module supports a given refrigerant code.
    /// </summary>
    Task<bool> ModuleSupportsRefrigerant(string module, string refrigerantCode);
}
