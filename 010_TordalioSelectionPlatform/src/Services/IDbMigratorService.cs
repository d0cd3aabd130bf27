/*
 * Derives a CR product information id and a nullable CR type from nullable CR values and a series.
 */
using Domain.Models;

namespace Tordalio.Selection.Platform.Services
{
    public interface IDbMigratorService
    {
        string GetCRProductInformationId(int? cr, Series? series);
        CRType? GetCRType(int? cr, int? crSteplessMin, Series? series);
    }
}
