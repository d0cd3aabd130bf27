using Tordalio.Selection.Platform.Data.DbContexts;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Tordalio.Selection.Platform.Data.Migrations;

/// <summary>
/// Ties this migration to DbCtx; the Migration id orders it first in history, so later migrations
/// must sort after it.
/// </summary>
[DbContext(typeof(DbCtx))]
[Migration("20260708085500_InitialMigration")]
public class InitialMigration : Migration
{
    /// <summary>
    /// Empty on purpose: applying it only records the baseline in the migrations history table.
    /// </summary>
    protected override void Up(MigrationBuilder migrationBuilder)
    {
    }

    protected override void Down(MigrationBuilder migrationBuilder)
    {
    }
}
