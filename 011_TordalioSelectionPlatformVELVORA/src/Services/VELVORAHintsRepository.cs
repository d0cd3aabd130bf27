using Tordalio.Selection.Platform.Data.DbContexts;
using Tordalio.Selection.Platform.Data.Repositories;

namespace Tordalio.Selection.Platform.VELVORA.Services;

/// <summary>
/// Hints of the VELVORA products (Asercom hint in the first position, design current hint in the
/// second), read from the hint tables of the database like the other modules' hints.
/// </summary>
public class VELVORAHintsRepository(DbCtx dbContext) : HintsRepository(dbContext);
