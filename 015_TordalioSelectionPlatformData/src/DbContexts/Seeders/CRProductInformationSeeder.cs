/*
 * Registers fixed seed rows for capacity regulation data through Entity Framework Core's HasData.
 * Each of the twelve rows pairs a string Id, either a cylinder-layout key or a Series enum name,
 * with a semicolon-separated list of capacity percentages.
 */
using System.Collections.Generic;
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Microsoft.EntityFrameworkCore;

namespace Tordalio.Selection.Platform.Data.DbContexts.Seeders
{
    public static class CRProductInformationSeeder
    {
        /// <summary>
        /// HasData needs each row's key set explicitly, so every Id here must be unique and
        /// non-empty.
        /// </summary>
        public static void SeedCRProductInformation(this ModelBuilder modelBuilder)
        => modelBuilder.Entity<CRProductInformation>().HasData(CapacityRegulationStepSetSeed);

        /// <summary>
        /// Builds a new list on each access, with capacity 12 matching its entries. Step lists rise
        /// to 100, e.g. "6cylstd" yields 33, 66, 100.
        /// </summary>
        static List<CRProductInformation> CapacityRegulationStepSetSeed => new(12)
        {
            new CRProductInformation { Id = "2cylstd", AvailableCapacitySteps = "100" },
            new CRProductInformation { Id = "4cylstd", AvailableCapacitySteps = "50;100" },
            new CRProductInformation { Id = "6cylstd", AvailableCapacitySteps = "33;66;100" },
            new CRProductInformation { Id = "8cylstd", AvailableCapacitySteps = "50;75;100" },
            new CRProductInformation { Id = "2cyltandemstd", AvailableCapacitySteps = "50;100" },
            new CRProductInformation { Id = "4cyltandemstd", AvailableCapacitySteps = "25;50;75;100" },
            new CRProductInformation { Id = "6cyltandemstd", AvailableCapacitySteps = "17;33;50;66;83;100" },
            new CRProductInformation { Id = Series.CSH.ToString(), AvailableCapacitySteps = "25;50;75;100" },
            new CRProductInformation { Id = Series.CSK.ToString(), AvailableCapacitySteps = "25;50;75;100" },
            new CRProductInformation { Id = Series.CSW.ToString(), AvailableCapacitySteps = "25;50;75;100" },
            new CRProductInformation { Id = Series.CSU.ToString(), AvailableCapacitySteps = "100" },
            new CRProductInformation { Id = Series.CSM.ToString(), AvailableCapacitySteps = "100" }
        };
    }
}
