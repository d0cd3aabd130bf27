/*
 * Registers a fixed catalogue of oils as Entity Framework Core seed data, so migrations insert
 * these rows. SeedOils is an extension on ModelBuilder and belongs in model configuration, where
 * it hands the list built by OilsToSeed to HasData.
 */
using System.Collections.Generic;
using Domain.Models.BriroLixEntities;
using Microsoft.EntityFrameworkCore;

namespace Tordalio.Selection.Platform.Data.DbContexts.Seeders;

public static class OilSeeder
{
    /// <summary>
    /// Called on the ModelBuilder while the model is built; HasData only affects migrations, not
    /// data already loaded at run time.
    /// </summary>
    public static void SeedOils(this ModelBuilder modelBuilder)
    {
        // HasData matches seed rows by their key values, so changing an existing Id makes a later
        // migration delete and re-insert that row instead of updating it.
        modelBuilder.Entity<Oil>().HasData(OilsToSeed);
    }

    /// <summary>
    /// Builds a new list on each access. Ids are strings with gaps, and "BSE85K" appears twice with
    /// different suffixes and Ids. Entries from "50" on leave CompressorSuffix unset, so it keeps
    /// its default value.
    /// </summary>
    private static List<Oil> OilsToSeed => new()
    {
        new Oil { Id = "1", CompressorSuffix = 'Y', Abbreviation = "POE", Description = "Polyolester", Name = "BSE32" },
        new Oil { Id = "2", CompressorSuffix = 'Y', Abbreviation = "POE", Description = "Polyolester", Name = "BSE35K" },
        new Oil { Id = "3", CompressorSuffix = 'Y', Abbreviation = "POE", Description = "Polyolester", Name = "BSE55" },
        new Oil { Id = "4", CompressorSuffix = 'K', Abbreviation = "POE", Description = "Polyolester", Name = "BSE60K" },
        new Oil { Id = "5", CompressorSuffix = 'Y', Abbreviation = "POE", Description = "Polyolester", Name = "BSE85K" },
        new Oil { Id = "6", CompressorSuffix = 'K', Abbreviation = "POE", Description = "Polyolester", Name = "BSE85K" },
        new Oil { Id = "10", CompressorSuffix = 'Y', Abbreviation = "POE", Description = "Polyolester", Name = "BSE170L" },
        new Oil { Id = "11", CompressorSuffix = 'Y', Abbreviation = "POE", Description = "Polyolester", Name = "BSE170" },
        new Oil { Id = "20", CompressorSuffix = 'Z', Abbreviation = "PAG", Description = "Polyalkylenglykol", Name = "BSG68K" },
        new Oil { Id = "21", CompressorSuffix = 'Z', Abbreviation = "PAG", Description = "Polyalkylenglykol", Name = "B-PAG220" },
        new Oil { Id = "30", CompressorSuffix = 'P', Abbreviation = "PAO", Description = "Polyalphaolefin", Name = "SHC226E" },
        new Oil { Id = "31", CompressorSuffix = 'P', Abbreviation = "PAO", Description = "Polyalphaolefin", Name = "SHC230" },
        new Oil { Id = "40", CompressorSuffix = 'V', Abbreviation = "PVE", Description = "Polyvinylether", Name = "BVC32" },
        new Oil { Id = "50", Abbreviation = "CE", Description = "Komplexester", Name = "B150SH" },
        new Oil { Id = "51", Abbreviation = "CE", Description = "Komplexester", Name = "B320SH" },
        new Oil { Id = "52", Abbreviation = "CE", Description = "Komplexester", Name = "B320SX" },
        new Oil { Id = "60", Abbreviation = "AB", Description = "Alkylbenzol", Name = "B100" },
        new Oil { Id = "70", Abbreviation = "MO", Description = "Mineral", Name = "Reniso KC68" },
        new Oil { Id = "1000", Abbreviation = "MOAB", Description = "Mineral Alkylbenzol Mixture", Name = "B5.2" }
    };
}
