/*
 * Derives capacity regulation data for CS products from their series. One method returns the
 * series name, which serves as the key for capacity regulation product information. Another method
 * classifies the regulation as stepless, varistep or unit, based on the minimum stepless value and
 * the series.
 */
using Domain.Exceptions;
using Domain.Models;
using Domain.Models.BriroLixEntities;

using Tordalio.Selection.Platform.Caching;
using Tordalio.Selection.Platform.DbContexts.Extensions;
using Tordalio.Selection.Platform.Services;
using Tordalio.Selection.Platform.Utils;

using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Caching.Memory;

namespace Tordalio.Selection.Platform.CS.Services;

/// <summary>
/// Class in charge or migrating exittent database tables into common database tables for all modules
/// </summary>
public class CSDbMigratorService: IDbMigratorService
{
    #region API-Input-Section

    /// <summary>
    /// Only four series have an information id, and it equals the enum member's name; any other
    /// series, or null, gives null.
    /// </summary>
    public string? GetCRProductInformationId(int? c, Series? series)
    {
        switch (series)
        {
            case Series.SXA040_085:
                return nameof( Series.SXA040_085 );
            case Series.SCPC:
                return nameof( Series.SCPC );
            case Series.SXL120_160:
                return nameof( Series.SXL120_160 );
            case Series.SCPH:
                return nameof( Series.SCPH );
            default:
                return null;
        }
    }

    /// <summary>
    /// Example: min 100 with SCPC gives Stepless, min 80 with SCPC gives Varistep, and min 80 with
    /// SXL120_160 gives Unit. A null minimum or one above 100 falls through to Unit, because null
    /// &lt; 100 is false.
    /// </summary>
    public CRType? GetCRType(int? c, int? crSteplessMin, Series? series)
    {
        return crSteplessMin switch
        {
            100 => series switch
            {
                Series.SXA040_085 => CRType.Stepless,
                Series.SCPC => CRType.Stepless,
                Series.SXL120_160 => CRType.Stepless,
                _ => CRType.Unit
            },
            var x when x < 100 => series switch
            {
                Series.SCPC => CRType.Varistep,
                _ => CRType.Unit
            },
            _ => CRType.Unit
        };
    }

    #endregion API-Input-Section
}
