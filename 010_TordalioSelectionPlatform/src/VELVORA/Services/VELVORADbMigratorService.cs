/*
 * Maps a capacity-regulation count and series to a product-information identifier and to a CRType.
 * When no rule matches, the first method returns null and the second returns CRType.Without.
 */
using Tordalio.Selection.Platform.Services;
using Tordalio.Selection.Platform.Abstractions.Pipeline;
using Domain.Models;
using Microsoft.EntityFrameworkCore;

namespace Tordalio.Selection.Platform.VELVORA.Services;

/// <inheritdoc cref="IDbMigratorService"/>
public class VELVORADbMigratorService : IDbMigratorService
{
    /// <inheritdoc cref="IDbMigratorService.GetCRProductInformationId"/>
    public string? GetCRProductInformationId(int? cr, Series? series)
    {
        if (!cr.HasValue)
        {
            return null;
        }

        // Only the listed pairs map to an identifier. For example, (3, STD) gives "6cylstd", while
        // (3, ECS) or a null series returns null.
        return (cr.Value, series) switch
        {
            (1, Series.STD) => "2cylstd",
            (2, Series.STD) => "4cylstd",
            (3, Series.STD) => "6cylstd",
            (4, Series.STD) => "8cylstd",
            (2, Series.ECS) => "2cyltandemstd",
            (4, Series.ECS) => "4cyltandemstd",
            (6, Series.ECS) => "6cyltandemstd",
            _ => null
        };
    }

    /// <inheritdoc cref="IDbMigratorService.GetCRType"/>
    public CRType? GetCRType(int? cr, int? crSteplessMin, Series? series)
    {
        // A null cr fails this comparison and falls through to Without, and series is never
        // consulted.
        if (cr > 1 && crSteplessMin.HasValue)
        {
            if (crSteplessMin.Value < 100)
            {
                return CRType.CR2Varistepped;
            }

            // A minimum above 100 also ends at Without.
            if (crSteplessMin.Value == 100)
            {
                return CRType.CR1Stepped;
            }
        }

        return CRType.Without;
    }
}
