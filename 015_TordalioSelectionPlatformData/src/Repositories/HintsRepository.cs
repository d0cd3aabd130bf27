/*
 * Looks up stored hint rows for a product through the injected EF Core context: the first-position
 * hint is matched on product id and refrigerant code together, the second-position hint on product
 * id alone.
 */
using Tordalio.Selection.Platform.Abstractions.Repositories;
using Tordalio.Selection.Platform.Data.DbContexts;

using Domain.Models.BriroLixEntities;

using Microsoft.EntityFrameworkCore;

namespace Tordalio.Selection.Platform.Data.Repositories;
public class HintsRepository : IHintsRepository
{   
    private readonly DbCtx _dbContext;
    
    public HintsRepository(DbCtx dbContext)
    {
        _dbContext = dbContext;
    }

    public async Task<FirstPositionHintsForProduct?> GetFirstPositionHint(int productId, string refrigerantCode)
    {
        // With no ordering, which row comes back when several match is not fixed; no match yields
        // null.
        return await _dbContext.FirstPositionHintsForProducts.FirstOrDefaultAsync(x => x.ProductId == productId && x.RefrigerantCode == refrigerantCode);
    }

    public async Task<SecondPositionHintsForProduct?> GetSecondPositionHint(int productId)
    {
        return await _dbContext.SecondPositionHintsForProducts.FirstOrDefaultAsync(x => x.ProductId == productId);
    }
}
