using Domain.Models.BriroLixEntities;
using Microsoft.EntityFrameworkCore;

namespace Tordalio.Selection.Platform.Data.DbContexts.DbFilters;

public class DbFilterStrategy : IDbFilterStrategy
{
    /// <summary>
    /// Registers a global filter so every ProductRefrigerant query returns only visible rows unless
    /// IgnoreQueryFilters() is used.
    /// </summary>
    public void ApplyFilters(ModelBuilder modelBuilder)
    {
        // Global query filter: Only load ProductRefrigerants where IsVisible = true
        // This filter will automatically apply to all queries on ProductRefrigerant
        // You can bypass it using .IgnoreQueryFilters() when needed
        modelBuilder.Entity<ProductRefrigerant>().HasQueryFilter(p => p.IsVisible);
    }
}
