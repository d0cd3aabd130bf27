/*
 * Answers product, refrigerant and oil lookups for selection against the EF Core context. Each
 * method builds one LINQ query that runs in the database when awaited and returns a list, array,
 * flag or first match; nothing here writes data.
 */
using Tordalio.Selection.Platform.Abstractions.Repositories;
using Tordalio.Selection.Platform.Data.DbContexts;

using Domain.Models;
using Domain.Models.BriroLixEntities;

using Microsoft.EntityFrameworkCore;

namespace Tordalio.Selection.Platform.Data.Repositories;

public class ProductsRepository : IProductsRepository
{
    private readonly DbCtx _dbContext;

    public ProductsRepository(DbCtx dbContext)
    {
        _dbContext = dbContext;
    }

    public async Task<IReadOnlyList<int>> GetAvailableMotorVersions(ProductRefrigerant productRefrigerant)
    {
        // Takes the text before the first hyphen, so "ABC-2" gives "ABC" and a name without a
        // hyphen stays whole; the Product navigation on the argument has to be loaded.
        var baseName = productRefrigerant.Product.ProductName.Split("-").First();

        // Matches the base product or its hyphenated variants ("ABC-..." but not "ABCD") with the
        // same series, refrigerant and operating mode, and returns each motor version once,
        // highest first.
        return await _dbContext.ProductRefrigerants
            .Where(pr => (pr.Product.ProductName == baseName || pr.Product.ProductName.StartsWith($"{baseName}-"))
                         && pr.Product.SeriesCode == productRefrigerant.Product.SeriesCode
                         && pr.RefrigerantCode == productRefrigerant.RefrigerantCode
                         && pr.OperatingMode == productRefrigerant.OperatingMode)
            .Select(pr => pr.Product.MotorVersion)
            .Distinct()
            .OrderByDescending(v => v)
            .ToListAsync();
    }

    /// <summary>
    /// Only STANDARD oil relations for this refrigerant and module count; the result is null when
    /// none exists, and unordered when several do.
    /// </summary>
    public async Task<char?> GetOilSuffixForProduct(string refrigerantCode, string module)
    {
        return await _dbContext.OilCompressorRelations
            .Where(relation => relation.Refrigerant == refrigerantCode)
            .Where(relation => relation.Module.Equals(module))
            .Where(relation => relation.OilApplication.Equals("STANDARD"))
            .Select(relation => relation.Oil.CompressorSuffix)
            .FirstOrDefaultAsync();
    }

    public async Task<Product?> GetProductByName(string productName)
        => await _dbContext.Products.FirstOrDefaultAsync(x => x.ProductName == productName);

    public async Task<bool> ProductExistsAsync(string productName)
        => await _dbContext.Products
            .AnyAsync(p => p.ProductName == productName);

    public async Task<ProductRefrigerant[]> GetProductRefrigerantsByProductAndRefrigerant(string productName, string refrigerantCode)
        => await _dbContext.ProductRefrigerants.Where(pr => pr.Product.ProductName == productName && pr.RefrigerantCode == refrigerantCode).ToArrayAsync();

    /// <summary>
    /// Products not flagged for capacity calculation are left out even when module, refrigerant and
    /// series match.
    /// </summary>
    public async Task<List<ProductRefrigerant>> GetProductRefrigerantsForCapacitySpec(string module, string refrigerantCode, Series series)
        => await _dbContext.ProductRefrigerants
            .Where(pr => pr.Product.Module == module)
            .Where(pr => pr.RefrigerantCode == refrigerantCode)
            .Where(pr => pr.Product.SupportCapacityCalc)
            .Where(pr => pr.Product.Series.Equals(series))
            .ToListAsync();

    /// <summary>
    /// True when any product of the module lists the refrigerant, compared through the related
    /// refrigerant's code.
    /// </summary>
    public async Task<bool> ModuleSupportsRefrigerant(string module, string refrigerantCode)
        => await _dbContext.Products
            .Where(p => p.Module == module)
            .AnyAsync(p => p.ProductRefrigerants.Any(r => r.Refrigerant.Code.Equals(refrigerantCode)));
}
