using Microsoft.EntityFrameworkCore;

namespace Tordalio.Selection.Platform.Data.DbContexts.DbFilters;

/// <summary>
/// Interface so that the application can select db filters at Run-time.
/// </summary>
public interface IDbFilterStrategy
{
    /// <summary>
    /// Called while the model is built, so the filters become part of that context's model.
    /// </summary>
    void ApplyFilters(ModelBuilder modelBuilder);
}
