using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Tordalio.Selection.Platform.Data.Migrations;

/// <inheritdoc />
public partial class InitialMigration : Migration
{
    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // Each row holds the coefficient set for one CapacityRegulation value. The only rule
        // enforced is the Id primary key, so duplicate CapacityRegulation values are accepted.
        migrationBuilder.CreateTable(
            name: "OilVolumeFlowCoefficients",
            columns: table => new
            {
                Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                CapacityRegulation = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                M3PerHourA1 = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                M3PerHourA0 = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                M3PerHourB5 = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                M3PerHourB4 = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                M3PerHourB3 = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                M3PerHourB2 = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                M3PerHourB1 = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                M3PerHourB0 = table.Column<decimal>(type: "decimal(18,2)", nullable: false)
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_OilVolumeFlowCoefficients", x => x.Id);
            });

        // As with the oil flow table, uniqueness is enforced only on Id, not on
        // CapacityRegulation.
        migrationBuilder.CreateTable(
            name: "PowerCRCoefficients",
            columns: table => new
            {
                Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                CapacityRegulation = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                CrKf = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                CrCapKf = table.Column<decimal>(type: "decimal(18,2)", nullable: false)
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_PowerCRCoefficients", x => x.Id);
            });

        // Re-seeding rewrites the time stamps of the seeded rows. In every seeded row shown,
        // ModifiedOnUtc is a few ticks earlier than CreatedOnUtc (for example 3970 versus 4010
        // extra ticks).
        migrationBuilder.UpdateData(
            table: "Languages",
            keyColumn: "Id",
            keyValue: new Guid("513c5e89-530f-4c72-81fc-9ed53e124ddc"),
            columns: new[] { "CreatedOnUtc", "ModifiedOnUtc" },
            values: new object[] { new DateTime(2026, 1, 8, 8, 54, 57, 42, DateTimeKind.Utc).AddTicks(4010), new DateTime(2026, 1, 8, 8, 54, 57, 42, DateTimeKind.Utc).AddTicks(3970) });

        migrationBuilder.UpdateData(
            table: "Languages",
            keyColumn: "Id",
            keyValue: new Guid("8bda0f84-9e11-43be-8d64-9cdd79070014"),
            columns: new[] { "CreatedOnUtc", "ModifiedOnUtc" },
            values: new object[] { new DateTime(2026, 1, 8, 8, 54, 57, 42, DateTimeKind.Utc).AddTicks(3960), new DateTime(2026, 1, 8, 8, 54, 57, 42, DateTimeKind.Utc).AddTicks(3930) });

        // The seeded user's time stamps are about 7 ms after the languages' (49 versus 42 ms),
        // with the same small reversed gap between the two columns.
        migrationBuilder.UpdateData(
            table: "Users",
            keyColumn: "Id",
            keyValue: new Guid("0210585b-7b48-44ad-96b4-3128447bbf0b"),
            columns: new[] { "CreatedOnUtc", "ModifiedOnUtc" },
            values: new object[] { new DateTime(2026, 1, 8, 8, 54, 57, 49, DateTimeKind.Utc).AddTicks(3380), new DateTime(2026, 1, 8, 8, 54, 57, 49, DateTimeKind.Utc).AddTicks(3330) });
    }

    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // Down drops the two tables created in Up; neither is referenced by a foreign key in this
        // migration, so their drop order does not matter. Any rows stored in them are lost on
        // rollback.
        migrationBuilder.DropTable(
            name: "OilVolumeFlowCoefficients");

        migrationBuilder.DropTable(
            name: "PowerCRCoefficients");

        // These values restore the time stamps the seeded rows had before Up ran. If Up's values
        // change, these must still match the prior state, or a rollback leaves the rows with
        // different time stamps.
        migrationBuilder.UpdateData(
            table: "Languages",
            keyColumn: "Id",
            keyValue: new Guid("513c5e89-530f-4c72-81fc-9ed53e124ddc"),
            columns: new[] { "CreatedOnUtc", "ModifiedOnUtc" },
            values: new object[] { new DateTime(2026, 1, 7, 20, 57, 10, 709, DateTimeKind.Utc).AddTicks(9780), new DateTime(2026, 1, 7, 20, 57, 10, 709, DateTimeKind.Utc).AddTicks(9730) });

        migrationBuilder.UpdateData(
            table: "Languages",
            keyColumn: "Id",
            keyValue: new Guid("8bda0f84-9e11-43be-8d64-9cdd79070014"),
            columns: new[] { "CreatedOnUtc", "ModifiedOnUtc" },
            values: new object[] { new DateTime(2026, 1, 7, 20, 57, 10, 709, DateTimeKind.Utc).AddTicks(9720), new DateTime(2026, 1, 7, 20, 57, 10, 709, DateTimeKind.Utc).AddTicks(9680) });

        migrationBuilder.UpdateData(
            table: "Users",
            keyColumn: "Id",
            keyValue: new Guid("0210585b-7b48-44ad-96b4-3128447bbf0b"),
            columns: new[] { "CreatedOnUtc", "ModifiedOnUtc" },
            values: new object[] { new DateTime(2026, 1, 7, 20, 57, 10, 717, DateTimeKind.Utc).AddTicks(230), new DateTime(2026, 1, 7, 20, 57, 10, 717, DateTimeKind.Utc).AddTicks(180) });
    }
}
