/*
 * Reads products and oil-compressor relations through the injected context with asynchronous
 * Entity Framework Core queries. The operating-mode check does not query the context and reads
 * only the product's in-memory refrigerant collection.
 */
using Tordalio.Selection.Platform.DbContexts;
using Domain.Models.BriroLixEntities;
using Domain.Models;
using Microsoft.EntityFrameworkCore;

namespace Tordalio.Selection.Platform.Repositories;

public class ProductsRepository : IProductsRepository
{
    private readonly IDbContext _dbContext;

    public ProductsRepository(IDbContext dbContext)
    {
        _dbContext = dbContext;
    }

    public async Task<List<Product>> GetProductsWithDifferentMotorVersions(Product product, string refrigerant)
    {
        // This is the text before the first hyphen, so "AB12-4" gives "AB12", and a name without a
        // hyphen is used whole. Matches need the same series and refrigerant, include the given
        // product itself, and are ordered from the highest motor version down.
        var baseName = product.ProductName.Split("-").First();

        return (await _dbContext.Products
            .Where(p => p.ProductName.StartsWith($"{baseName}-") &&
                        p.SeriesCode == product.SeriesCode &&
                        p.ProductRefrigerants.Any(r => r.Refrigerant.Code == refrigerant))
            .OrderByDescending(p => p.MotorVersion)
            .ToListAsync());
    }
    
    public async Task<char?> GetOilSuffixForProduct(string refrigerantCode, string module)
    {
        // Takes the suffix of the first STANDARD relation for this refrigerant and module, or null
        // when none match.
        return await _dbContext.OilCompressorRelations
            .Where(relation => relation.Refrigerant == refrigerantCode
                               && relation.Module.Equals(module)
                               && relation.OilApplication.Equals("STANDARD"))
            .Select(relation => relation.Oil.CompressorSuffix)
            .FirstOrDefaultAsync();
    }
    
    public async Task<Product> GetProductByName(string productName)
    {
        // Returns null when no product has exactly this name.
        return await _dbContext.Products.FirstOrDefaultAsync(x => x.ProductName == productName);
    }
    
    public bool DoesOpModeForProductAndRefrigerantExists(Product p, string refrigerant, OperatingMode operatingMode)
    {
        return p.ProductRefrigerants.Any(pr => pr.Refrigerant.Code == refrigerant && pr.OperatingMode == operatingMode);
    }
}
