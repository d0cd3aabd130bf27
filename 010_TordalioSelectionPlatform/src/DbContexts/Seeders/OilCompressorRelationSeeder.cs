/*
 * Registers a fixed table of OilCompressorRelation rows as Entity Framework Core seed data. Each
 * row links a Module, a Series and a Refrigerant, together with an OilApplication label, to an
 * OilId. The public extension method reads the private list property and passes it to HasData. EF
 * Core then keeps those rows in the model and writes inserts, updates or deletes for them into
 * later migrations. No state is shared between calls. The only ordering need is that the method
 * runs on the ModelBuilder while the model is being built.
 */
using Domain.Models.BriroLixEntities;
using Microsoft.EntityFrameworkCore;

namespace Tordalio.Selection.Platform.DbContexts.Seeders;

/// <summary>
/// Static class so that its single public method can be an extension method on ModelBuilder. It is
/// called as modelBuilder.SeedOilCompressorRelations(). It holds no fields, so calling it is the
/// only way its data reaches the model.
/// </summary>
public static class OilCompressorRelationSeeder
{
    /// <summary>
    /// Adds every row from GetOilCompressorRelations to the OilCompressorRelation entity's seed
    /// data and returns nothing. It works only on the ModelBuilder it is given, so a call made
    /// after that model is finished has no effect on it. Seed data is compared by key when a
    /// migration is generated. If you change a value in an existing row, the next migration gets an
    /// update for that Id. If you delete a row from the list, the next migration gets a delete for
    /// that Id.
    /// </summary>
    public static void SeedOilCompressorRelations(this ModelBuilder modelBuilder)
    {
        // GetOilCompressorRelations is a property, so it has no parentheses here. It yields a
        // List<OilCompressorRelation>, which HasData accepts as an enumerable of the entity type.
        // Seed entries must carry explicit primary key values, and EF Core rejects seed rows whose
        // generated key is left at its default. This is why every row below sets Id by hand
        // instead of leaving it to the database.
        modelBuilder
            .Entity<OilCompressorRelation>()
            .HasData(
                GetOilCompressorRelations
            );
    }
    
    /// <summary>
    /// This is a property, not a field, so each read builds a new list of 125 rows, and changing
    /// one returned list never affects a later read. The rows are grouped by Module: VELVORA has 57
    /// (Ids 1–57), CS has 49 (58–106), OS has 9 (107–115) and ESH has 10 (116–125), which adds up
    /// to 57 + 49 + 9 + 10 = 125. A Module, Series and Refrigerant combination can appear several
    /// times, so a lookup on those three fields can return more than one row. VELVORA with R134a
    /// returns three rows: STANDARD with OilId "1", and Optional with "3" and with "5" (Ids 1, 18
    /// and 35). Module, Series, Refrigerant and OilApplication together are not unique either,
    /// since Ids 18 and 35 share all four and differ only in OilId. The CSH.6 block has 11
    /// refrigerants, each listed twice: once as STANDARD with OilId "10" and once for condensing
    /// temperature above 60C with OilId "11", giving 22 rows (80–101). "All", "China" and the other
    /// Series values are stored as plain text. Nothing in this file expands "All" into individual
    /// series.
    /// </summary>
    private static List<OilCompressorRelation> GetOilCompressorRelations => new()
    {
        new OilCompressorRelation
        {
            // Ids run 1 to 125 with no gaps, in list order, so a new row should take 126 or
            // higher. Reusing an existing Id would overwrite that row through the next migration.
            // Id order does not follow Series order. For example, CS/CSH.5 covers Ids 69–79 and
            // then 102 (R22, OilId "51"), after the CSH.6 block at 80–101. A VELVORA R744 lookup
            // returns three rows whose OilApplication values differ: STANDARD with OilId "4",
            // Optional with "6" and Heatpump with "20" (Ids 54–56). OilId is text, so "5" and "50"
            // are different values. The same R22 rows exist for VELVORA (Id 57) and ESH/ESH7 (Id
            // 125), both with OilId "1000". OilApplication spellings are mixed ("STANDARD",
            // "Optional", "Heatpump", "Chinese market" and others), so any exact-text match must
            // use them as written.
            Id = 1,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R134a",
            OilApplication = "STANDARD",
            OilId = "1"
        },
        new OilCompressorRelation
        {
            Id = 2,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R404A",
            OilApplication = "STANDARD",
            OilId = "1"
        },
        new OilCompressorRelation
        {
            Id = 3,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R407A",
            OilApplication = "STANDARD",
            OilId = "1"
        },
        new OilCompressorRelation
        {
            Id = 4,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R407C",
            OilApplication = "STANDARD",
            OilId = "1"
        },
        new OilCompressorRelation
        {
            Id = 5,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R407F",
            OilApplication = "STANDARD",
            OilId = "1"
        },
        new OilCompressorRelation
        {
            Id = 6,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R410A",
            OilApplication = "STANDARD",
            OilId = "1"
        },
        new OilCompressorRelation
        {
            Id = 7,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R448A",
            OilApplication = "STANDARD",
            OilId = "1"
        },
        new OilCompressorRelation
        {
            Id = 8,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R449A",
            OilApplication = "STANDARD",
            OilId = "1"
        },
        new OilCompressorRelation
        {
            Id = 9,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R450A",
            OilApplication = "STANDARD",
            OilId = "1"
        },
        new OilCompressorRelation
        {
            Id = 10,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R454C",
            OilApplication = "STANDARD",
            OilId = "1"
        },
        new OilCompressorRelation
        {
            Id = 11,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R455A",
            OilApplication = "STANDARD",
            OilId = "1"
        },
        new OilCompressorRelation
        {
            Id = 12,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R507A",
            OilApplication = "STANDARD",
            OilId = "1"
        },
        new OilCompressorRelation
        {
            Id = 13,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R513A",
            OilApplication = "STANDARD",
            OilId = "1"
        },
        new OilCompressorRelation
        {
            Id = 14,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R515B",
            OilApplication = "STANDARD",
            OilId = "1"
        },
        new OilCompressorRelation
        {
            Id = 15,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R1234yf",
            OilApplication = "STANDARD",
            OilId = "1"
        },
        new OilCompressorRelation
        {
            Id = 16,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R1234ze",
            OilApplication = "STANDARD",
            OilId = "1"
        },
        new OilCompressorRelation
        {
            Id = 17,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R1234ze(E)",
            OilApplication = "STANDARD",
            OilId = "1"
        },
        new OilCompressorRelation
        {
            Id = 18,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R134a",
            OilApplication = "Optional",
            OilId = "3"
        },
        new OilCompressorRelation
        {
            Id = 19,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R404A",
            OilApplication = "Optional",
            OilId = "3"
        },
        new OilCompressorRelation
        {
            Id = 20,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R407A",
            OilApplication = "Optional",
            OilId = "3"
        },
        new OilCompressorRelation
        {
            Id = 21,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R407C",
            OilApplication = "Optional",
            OilId = "3"
        },
        new OilCompressorRelation
        {
            Id = 22,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R407F",
            OilApplication = "Optional",
            OilId = "3"
        },
        new OilCompressorRelation
        {
            Id = 23,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R410A",
            OilApplication = "Optional",
            OilId = "3"
        },
        new OilCompressorRelation
        {
            Id = 24,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R448A",
            OilApplication = "Optional",
            OilId = "3"
        },
        new OilCompressorRelation
        {
            Id = 25,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R449A",
            OilApplication = "Optional",
            OilId = "3"
        },
        new OilCompressorRelation
        {
            Id = 26,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R450A",
            OilApplication = "Optional",
            OilId = "3"
        },
        new OilCompressorRelation
        {
            Id = 27,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R454C",
            OilApplication = "Optional",
            OilId = "3"
        },
        new OilCompressorRelation
        {
            Id = 28,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R455A",
            OilApplication = "Optional",
            OilId = "3"
        },
        new OilCompressorRelation
        {
            Id = 29,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R507A",
            OilApplication = "Optional",
            OilId = "3"
        },
        new OilCompressorRelation
        {
            Id = 30,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R513A",
            OilApplication = "Optional",
            OilId = "3"
        },
        new OilCompressorRelation
        {
            Id = 31,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R515B",
            OilApplication = "Optional",
            OilId = "3"
        },
        new OilCompressorRelation
        {
            Id = 32,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R1234yf",
            OilApplication = "Optional",
            OilId = "3"
        },
        new OilCompressorRelation
        {
            Id = 33,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R1234ze",
            OilApplication = "Optional",
            OilId = "3"
        },
        new OilCompressorRelation
        {
            Id = 34,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R1234ze(E)",
            OilApplication = "Optional",
            OilId = "3"
        },
        new OilCompressorRelation
        {
            Id = 35,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R134a",
            OilApplication = "Optional",
            OilId = "5"
        },
        new OilCompressorRelation
        {
            Id = 36,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R404A",
            OilApplication = "Optional",
            OilId = "5"
        },
        new OilCompressorRelation
        {
            Id = 37,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R407A",
            OilApplication = "Optional",
            OilId = "5"
        },
        new OilCompressorRelation
        {
            Id = 38,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R407C",
            OilApplication = "Optional",
            OilId = "5"
        },
        new OilCompressorRelation
        {
            Id = 39,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R407F",
            OilApplication = "Optional",
            OilId = "5"
        },
        new OilCompressorRelation
        {
            Id = 40,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R410A",
            OilApplication = "Optional",
            OilId = "5"
        },
        new OilCompressorRelation
        {
            Id = 41,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R448A",
            OilApplication = "Optional",
            OilId = "5"
        },
        new OilCompressorRelation
        {
            Id = 42,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R449A",
            OilApplication = "Optional",
            OilId = "5"
        },
        new OilCompressorRelation
        {
            Id = 43,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R450A",
            OilApplication = "Optional",
            OilId = "5"
        },
        new OilCompressorRelation
        {
            Id = 44,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R454C",
            OilApplication = "Optional",
            OilId = "5"
        },
        new OilCompressorRelation
        {
            Id = 45,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R455A",
            OilApplication = "Optional",
            OilId = "5"
        },
        new OilCompressorRelation
        {
            Id = 46,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R507A",
            OilApplication = "Optional",
            OilId = "5"
        },
        new OilCompressorRelation
        {
            Id = 47,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R513A",
            OilApplication = "Optional",
            OilId = "5"
        },
        new OilCompressorRelation
        {
            Id = 48,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R515B",
            OilApplication = "Optional",
            OilId = "5"
        },
        new OilCompressorRelation
        {
            Id = 49,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R1234yf",
            OilApplication = "Optional",
            OilId = "5"
        },
        new OilCompressorRelation
        {
            Id = 50,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R1234ze",
            OilApplication = "Optional",
            OilId = "5"
        },
        new OilCompressorRelation
        {
            Id = 51,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R1234ze(E)",
            OilApplication = "Optional",
            OilId = "5"
        },
        new OilCompressorRelation
        {
            Id = 52,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R290",
            OilApplication = "STANDARD",
            OilId = "20"
        },
        new OilCompressorRelation
        {
            Id = 53,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R1270",
            OilApplication = "STANDARD",
            OilId = "20"
        },
        new OilCompressorRelation
        {
            Id = 54,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R744",
            OilApplication = "STANDARD",
            OilId = "4"
        },
        new OilCompressorRelation
        {
            Id = 55,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R744",
            OilApplication = "Optional",
            OilId = "6"
        },
        new OilCompressorRelation
        {
            Id = 56,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R744",
            OilApplication = "Heatpump",
            OilId = "20"
        },
        new OilCompressorRelation
        {
            Id = 57,
            Module = "VELVORA",
            Series = "All",
            Refrigerant = "R22",
            OilApplication = "STANDARD",
            OilId = "1000"
        },
        new OilCompressorRelation
        {
            Id = 58,
            Module = "CS",
            Series = "HCS",
            Refrigerant = "R22",
            OilApplication = "STANDARD",
            OilId = "50"
        },
        new OilCompressorRelation
        {
            Id = 59,
            Module = "CS",
            Series = "HCS",
            Refrigerant = "R22",
            OilApplication = "Reduced condensing temperature",
            OilId = "60"
        },
        new OilCompressorRelation
        {
            Id = 60,
            Module = "CS",
            Series = "HCS",
            Refrigerant = "R134a",
            OilApplication = "STANDARD",
            OilId = "11"
        },
        new OilCompressorRelation
        {
            Id = 61,
            Module = "CS",
            Series = "HCS",
            Refrigerant = "R404A",
            OilApplication = "STANDARD",
            OilId = "11"
        },
        new OilCompressorRelation
        {
            Id = 62,
            Module = "CS",
            Series = "HCS",
            Refrigerant = "R407A",
            OilApplication = "STANDARD",
            OilId = "11"
        },
        new OilCompressorRelation
        {
            Id = 63,
            Module = "CS",
            Series = "HCS",
            Refrigerant = "R407F",
            OilApplication = "STANDARD",
            OilId = "11"
        },
        new OilCompressorRelation
        {
            Id = 64,
            Module = "CS",
            Series = "HCS",
            Refrigerant = "R448A",
            OilApplication = "STANDARD",
            OilId = "11"
        },
        new OilCompressorRelation
        {
            Id = 65,
            Module = "CS",
            Series = "HCS",
            Refrigerant = "R449A",
            OilApplication = "STANDARD",
            OilId = "11"
        },
        new OilCompressorRelation
        {
            Id = 66,
            Module = "CS",
            Series = "HCS",
            Refrigerant = "R454C",
            OilApplication = "STANDARD",
            OilId = "11"
        },
        new OilCompressorRelation
        {
            Id = 67,
            Module = "CS",
            Series = "HCS",
            Refrigerant = "R507A",
            OilApplication = "STANDARD",
            OilId = "11"
        },
        new OilCompressorRelation
        {
            Id = 68,
            Module = "CS",
            Series = "China",
            Refrigerant = "R245fa",
            OilApplication = "Chinese market",
            OilId = "52"
        },
        new OilCompressorRelation
        {
            Id = 69,
            Module = "CS",
            Series = "CSH.5",
            Refrigerant = "R134a",
            OilApplication = "STANDARD",
            OilId = "11"
        },
        new OilCompressorRelation
        {
            Id = 70,
            Module = "CS",
            Series = "CSH.5",
            Refrigerant = "R404A",
            OilApplication = "STANDARD",
            OilId = "11"
        },
        new OilCompressorRelation
        {
            Id = 71,
            Module = "CS",
            Series = "CSH.5",
            Refrigerant = "R407A",
            OilApplication = "STANDARD",
            OilId = "11"
        },
        new OilCompressorRelation
        {
            Id = 72,
            Module = "CS",
            Series = "CSH.5",
            Refrigerant = "R407C",
            OilApplication = "STANDARD",
            OilId = "11"
        },
        new OilCompressorRelation
        {
            Id = 73,
            Module = "CS",
            Series = "CSH.5",
            Refrigerant = "R407F",
            OilApplication = "STANDARD",
            OilId = "11"
        },
        new OilCompressorRelation
        {
            Id = 74,
            Module = "CS",
            Series = "CSH.5",
            Refrigerant = "R450A",
            OilApplication = "STANDARD",
            OilId = "11"
        },
        new OilCompressorRelation
        {
            Id = 75,
            Module = "CS",
            Series = "CSH.5",
            Refrigerant = "R507A",
            OilApplication = "STANDARD",
            OilId = "11"
        },
        new OilCompressorRelation
        {
            Id = 76,
            Module = "CS",
            Series = "CSH.5",
            Refrigerant = "R513A",
            OilApplication = "STANDARD",
            OilId = "11"
        },
        new OilCompressorRelation
        {
            Id = 77,
            Module = "CS",
            Series = "CSH.5",
            Refrigerant = "R515B",
            OilApplication = "STANDARD",
            OilId = "11"
        },
        new OilCompressorRelation
        {
            Id = 78,
            Module = "CS",
            Series = "CSH.5",
            Refrigerant = "R1234yf",
            OilApplication = "STANDARD",
            OilId = "11"
        },
        new OilCompressorRelation
        {
            Id = 79,
            Module = "CS",
            Series = "CSH.5",
            Refrigerant = "R1234ze(E)",
            OilApplication = "STANDARD",
            OilId = "11"
        },
        new OilCompressorRelation
        {
            Id = 80,
            Module = "CS",
            Series = "CSH.6",
            Refrigerant = "R134a",
            OilApplication = "STANDARD",
            OilId = "10"
        },
        new OilCompressorRelation
        {
            Id = 81,
            Module = "CS",
            Series = "CSH.6",
            Refrigerant = "R404A",
            OilApplication = "STANDARD",
            OilId = "10"
        },
        new OilCompressorRelation
        {
            Id = 82,
            Module = "CS",
            Series = "CSH.6",
            Refrigerant = "R407A",
            OilApplication = "STANDARD",
            OilId = "10"
        },
        new OilCompressorRelation
        {
            Id = 83,
            Module = "CS",
            Series = "CSH.6",
            Refrigerant = "R407C",
            OilApplication = "STANDARD",
            OilId = "10"
        },
        new OilCompressorRelation
        {
            Id = 84,
            Module = "CS",
            Series = "CSH.6",
            Refrigerant = "R407F",
            OilApplication = "STANDARD",
            OilId = "10"
        },
        new OilCompressorRelation
        {
            Id = 85,
            Module = "CS",
            Series = "CSH.6",
            Refrigerant = "R450A",
            OilApplication = "STANDARD",
            OilId = "10"
        },
        new OilCompressorRelation
        {
            Id = 86,
            Module = "CS",
            Series = "CSH.6",
            Refrigerant = "R507A",
            OilApplication = "STANDARD",
            OilId = "10"
        },
        new OilCompressorRelation
        {
            Id = 87,
            Module = "CS",
            Series = "CSH.6",
            Refrigerant = "R513A",
            OilApplication = "STANDARD",
            OilId = "10"
        },
        new OilCompressorRelation
        {
            Id = 88,
            Module = "CS",
            Series = "CSH.6",
            Refrigerant = "R515B",
            OilApplication = "STANDARD",
            OilId = "10"
        },
        new OilCompressorRelation
        {
            Id = 89,
            Module = "CS",
            Series = "CSH.6",
            Refrigerant = "R1234yf",
            OilApplication = "STANDARD",
            OilId = "10"
        },
        new OilCompressorRelation
        {
            Id = 90,
            Module = "CS",
            Series = "CSH.6",
            Refrigerant = "R1234ze(E)",
            OilApplication = "STANDARD",
            OilId = "10"
        },
        new OilCompressorRelation
        {
            Id = 91,
            Module = "CS",
            Series = "CSH.6",
            Refrigerant = "R134a",
            OilApplication = "Condensing temperature above 60C",
            OilId = "11"
        },
        new OilCompressorRelation
        {
            Id = 92,
            Module = "CS",
            Series = "CSH.6",
            Refrigerant = "R404A",
            OilApplication = "Condensing temperature above 60C",
            OilId = "11"
        },
        new OilCompressorRelation
        {
            Id = 93,
            Module = "CS",
            Series = "CSH.6",
            Refrigerant = "R407A",
            OilApplication = "Condensing temperature above 60C",
            OilId = "11"
        },
        new OilCompressorRelation
        {
            Id = 94,
            Module = "CS",
            Series = "CSH.6",
            Refrigerant = "R407C",
            OilApplication = "Condensing temperature above 60C",
            OilId = "11"
        },
        new OilCompressorRelation
        {
            Id = 95,
            Module = "CS",
            Series = "CSH.6",
            Refrigerant = "R407F",
            OilApplication = "Condensing temperature above 60C",
            OilId = "11"
        },
        new OilCompressorRelation
        {
            Id = 96,
            Module = "CS",
            Series = "CSH.6",
            Refrigerant = "R450A",
            OilApplication = "Condensing temperature above 60C",
            OilId = "11"
        },
        new OilCompressorRelation
        {
            Id = 97,
            Module = "CS",
            Series = "CSH.6",
            Refrigerant = "R507A",
            OilApplication = "Condensing temperature above 60C",
            OilId = "11"
        },
        new OilCompressorRelation
        {
            Id = 98,
            Module = "CS",
            Series = "CSH.6",
            Refrigerant = "R513A",
            OilApplication = "Condensing temperature above 60C",
            OilId = "11"
        },
        new OilCompressorRelation
        {
            Id = 99,
            Module = "CS",
            Series = "CSH.6",
            Refrigerant = "R515B",
            OilApplication = "Condensing temperature above 60C",
            OilId = "11"
        },
        new OilCompressorRelation
        {
            Id = 100,
            Module = "CS",
            Series = "CSH.6",
            Refrigerant = "R1234yf",
            OilApplication = "Condensing temperature above 60C",
            OilId = "11"
        },
        new OilCompressorRelation
        {
            Id = 101,
            Module = "CS",
            Series = "CSH.6",
            Refrigerant = "R1234ze(E)",
            OilApplication = "Condensing temperature above 60C",
            OilId = "11"
        },
        new OilCompressorRelation
        {
            Id = 102,
            Module = "CS",
            Series = "CSH.5",
            Refrigerant = "R22",
            OilApplication = "STANDARD",
            OilId = "51"
        },
        new OilCompressorRelation
        {
            Id = 103,
            Module = "CS",
            Series = "CSHP",
            Refrigerant = "R290",
            OilApplication = "STANDARD",
            OilId = "31"
        },
        new OilCompressorRelation
        {
            Id = 104,
            Module = "CS",
            Series = "CSPro",
            Refrigerant = "R290",
            OilApplication = "STANDARD",
            OilId = "21"
        },
        new OilCompressorRelation
        {
            Id = 105,
            Module = "CS",
            Series = "CSPro",
            Refrigerant = "R600a",
            OilApplication = "STANDARD",
            OilId = "21"
        },
        new OilCompressorRelation
        {
            Id = 106,
            Module = "CS",
            Series = "CSPro",
            Refrigerant = "R1270",
            OilApplication = "STANDARD",
            OilId = "21"
        },
        new OilCompressorRelation
        {
            Id = 107,
            Module = "OS",
            Series = "All",
            Refrigerant = "R717",
            OilApplication = "STANDARD",
            OilId = "70"
        },
        new OilCompressorRelation
        {
            Id = 108,
            Module = "OS",
            Series = "All",
            Refrigerant = "R717",
            OilApplication = "Optional",
            OilId = "30"
        },
        new OilCompressorRelation
        {
            Id = 109,
            Module = "OS",
            Series = "All",
            Refrigerant = "R22",
            OilApplication = "STANDARD",
            OilId = "50"
        },
        new OilCompressorRelation
        {
            Id = 110,
            Module = "OS",
            Series = "All",
            Refrigerant = "R22",
            OilApplication = "Optional",
            OilId = "60"
        },
        new OilCompressorRelation
        {
            Id = 111,
            Module = "OS",
            Series = "All",
            Refrigerant = "R134a",
            OilApplication = "STANDARD",
            OilId = "11"
        },
        new OilCompressorRelation
        {
            Id = 112,
            Module = "OS",
            Series = "All",
            Refrigerant = "R404A",
            OilApplication = "STANDARD",
            OilId = "11"
        },
        new OilCompressorRelation
        {
            Id = 113,
            Module = "OS",
            Series = "All",
            Refrigerant = "R407A",
            OilApplication = "STANDARD",
            OilId = "11"
        },
        new OilCompressorRelation
        {
            Id = 114,
            Module = "OS",
            Series = "All",
            Refrigerant = "R407F",
            OilApplication = "STANDARD",
            OilId = "11"
        },
        new OilCompressorRelation
        {
            Id = 115,
            Module = "OS",
            Series = "All",
            Refrigerant = "R507A",
            OilApplication = "STANDARD",
            OilId = "11"
        },
        new OilCompressorRelation
        {
            Id = 116,
            Module = "ESH",
            Series = "Orbit",
            Refrigerant = "R32",
            OilApplication = "STANDARD",
            OilId = "40"
        },
        new OilCompressorRelation
        {
            Id = 117,
            Module = "ESH",
            Series = "Orbit",
            Refrigerant = "R410A",
            OilApplication = "STANDARD",
            OilId = "40"
        },
        new OilCompressorRelation
        {
            Id = 118,
            Module = "ESH",
            Series = "Orbit",
            Refrigerant = "R452B",
            OilApplication = "STANDARD",
            OilId = "40"
        },
        new OilCompressorRelation
        {
            Id = 119,
            Module = "ESH",
            Series = "Orbit",
            Refrigerant = "R454B",
            OilApplication = "STANDARD",
            OilId = "40"
        },
        new OilCompressorRelation
        {
            Id = 120,
            Module = "ESH",
            Series = "OrbitPro",
            Refrigerant = "R290",
            OilApplication = "STANDARD",
            OilId = "20"
        },
        new OilCompressorRelation
        {
            Id = 121,
            Module = "ESH",
            Series = "ESH7",
            Refrigerant = "R134a",
            OilApplication = "STANDARD",
            OilId = "2"
        },
        new OilCompressorRelation
        {
            Id = 122,
            Module = "ESH",
            Series = "ESH7",
            Refrigerant = "R404A",
            OilApplication = "STANDARD",
            OilId = "2"
        },
        new OilCompressorRelation
        {
            Id = 123,
            Module = "ESH",
            Series = "ESH7",
            Refrigerant = "R407C",
            OilApplication = "STANDARD",
            OilId = "2"
        },
        new OilCompressorRelation
        {
            Id = 124,
            Module = "ESH",
            Series = "ESH7",
            Refrigerant = "R507A",
            OilApplication = "STANDARD",
            OilId = "2"
        },
        new OilCompressorRelation
        {
            Id = 125,
            Module = "ESH",
            Series = "ESH7",
            Refrigerant = "R22",
            OilApplication = "STANDARD",
            OilId = "1000"
        }
    };
}
