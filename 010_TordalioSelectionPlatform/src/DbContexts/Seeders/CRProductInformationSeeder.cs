/*
 * Registers the companion part's rows as model seed data.
 */
using Domain.Models.BriroLixEntities;
using Microsoft.EntityFrameworkCore;

namespace Tordalio.Selection.Platform.DbContexts.Seeders;

public static partial class CRProductInformationSeeder
{
    public static void SeedCRProductInformation(this ModelBuilder modelBuilder)
    {
        // The property is read once here, when the model is built.
        modelBuilder.Entity<CRProductInformation>().HasData(CapacityRegulationStepSetSeed);
    }
}
