/*
 * Both hint lookups resolve to null for any product id or refrigerant code, so callers always see
 * no HELICOM hint data.
 */
using Tordalio.Selection.Platform.Abstractions.Repositories;
using Domain.Models.BriroLixEntities;

namespace Tordalio.Selection.Platform.HELICOM.Services;

public class HelicomHintsRepository : IHintsRepository
{
    public Task<FirstPositionHintsForProduct?> GetFirstPositionHint(int productId, string refrigerantCode) => Task.FromResult<FirstPositionHintsForProduct?>(null);
    public Task<SecondPositionHintsForProduct?> GetSecondPositionHint(int productId) => Task.FromResult<SecondPositionHintsForProduct?>(null);
}
