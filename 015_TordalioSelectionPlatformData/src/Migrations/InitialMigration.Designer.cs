using Tordalio.Selection.Platform.Data.DbContexts;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace Tordalio.Selection.Platform.Data.Migrations;

[DbContext(typeof(DbCtx))]
[Migration("20260708085500_InitialMigration")]
partial class InitialMigration
{
}
