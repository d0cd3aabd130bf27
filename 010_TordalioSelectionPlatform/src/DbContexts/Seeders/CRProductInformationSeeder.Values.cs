/*
 * Supplies the fixed capacity regulation seed rows that the seeding extension in the companion
 * part hands to Entity Framework Core's HasData. Each row pairs an Id with a semicolon-separated
 * list of capacity step percentages that ends at 100.
 */
using System.Collections.Generic;
using Domain.Models;
using Domain.Models.BriroLixEntities;

namespace Tordalio.Selection.Platform.DbContexts.Seeders;

public static partial class CRProductInformationSeeder
{
    /// <summary>
    /// The property is expression-bodied, so every read builds a new list of new entities and no
    /// instance is shared between callers. It holds eleven rows: seven with literal Ids and four
    /// keyed by Series member names through ToString.
    /// </summary>
    private static List<CRProductInformation> CapacityRegulationStepSetSeed => new()
    {
        new CRProductInformation()
        {
            // Steps are whole percentages in ascending order, rounded where the division is
            // uneven. For example, the six-step tandem set climbs by about 100/6, which gives
            // 17;33;50;66;83;100.
            Id = "2cylstd",
            AvailableCapacitySteps = "100",
        },
        new CRProductInformation()
        {
            Id = "4cylstd",
            AvailableCapacitySteps = "50;100",
        },
        new CRProductInformation()
        {
            Id = "6cylstd",
            AvailableCapacitySteps = "33;66;100",
        },
        new CRProductInformation()
        {
            Id = "8cylstd",
            AvailableCapacitySteps = "50;75;100",
        },
        new CRProductInformation()
        {
            Id = "2cyltandemstd",
            AvailableCapacitySteps = "50;100",
        },
        new CRProductInformation()
        {
            Id = "4cyltandemstd",
            AvailableCapacitySteps = "25;50;75;100",
        },
        new CRProductInformation()
        {
            Id = "6cyltandemstd",
            AvailableCapacitySteps = "17;33;50;66;83;100",
        },
        new CRProductInformation()
        {
            Id = Series.V.ToString(),
            AvailableCapacitySteps = "25;50;75;100",
        },
        new CRProductInformation()
        {
            Id = Series.Ecoline.ToString(),
            AvailableCapacitySteps = "25;50;75;100",
        },
        new CRProductInformation()
        {
            Id = Series.Efficient.ToString(),
            AvailableCapacitySteps = "25;50;75;100",
        },
        new CRProductInformation()
        {
            Id = Series.VSD.ToString(),
            AvailableCapacitySteps = "100",
        }
    };
}
