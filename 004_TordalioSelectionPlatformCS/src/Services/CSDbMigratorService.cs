/*
 * Maps a nullable Series to the product information id and a stepless minimum plus series to the
 * capacity regulation type.
 */
using Tordalio.Selection.Platform.Abstractions.Pipeline;
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Refrigerant = Tordalio.Selection.Platform.Abstractions.CompressorSystem.Refrigerant;

namespace Tordalio.Selection.Platform.CS.Services;

public class CSDbMigratorService : IDbMigratorService
{
    /// <summary>
    /// Returns the series enum member's name as a string, or null when no series is given.
    /// </summary>
    public string? GetCRProductInformationId(int? b, Series? series)
    {
        return series == null ? null : series.Value.ToString();
    } 
    /// <summary>
    /// Tuple switch. A minimum of exactly 100 means stepped for the listed series, and below 100 on
    /// CR_180_CS means varistepped. Any other combination, including a null minimum, falls through
    /// to Without.
    /// </summary>
    public CRType? GetCRType(int? b, int? crSteplessMin, Series? series) => 
        (crSteplessMin, series) switch 
        {
            ( 100, Series.ICM_20_CS) =>   CRType.CR1Stepped,
            ( 100, Series.CR_180_CS) =>  CRType.CR1Stepped,
            ( < 100, Series.CR_180_CS) =>  CRType.CR2Varistepped,
            ( 100, Series.ICM_30_CS) =>  CRType.CR1Stepped, 
            _ =>  CRType.Without
        };
}
