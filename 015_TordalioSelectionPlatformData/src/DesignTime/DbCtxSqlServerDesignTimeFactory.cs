/*
 * Builds the SQL Server DbCtx that EF Core design-time tools ask for, finding the api project from
 * this file's path and reading DefaultConnection from appsettings.json and environment variables.
 */
using System.Runtime.CompilerServices;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;
using Microsoft.Extensions.Configuration;

namespace Tordalio.Selection.Platform.Data.DesignTime;

public class DbCtxSqlServerDesignTimeFactory : IDesignTimeDbContextFactory<DbContexts.DbCtx>
{
    /// <summary>
    /// CallerFilePath is filled in at compile time, so this yields the source directory on the
    /// build machine, not the running assembly's location.
    /// </summary>
    private static string GetThisFileDirectory([CallerFilePath] string path = "") => Path.GetDirectoryName(path)!;

    public DbContexts.DbCtx CreateDbContext(string[] args)
    {
        // Placement: designtime/<this file> → api/ = ../../api relative to designtime/
        var projectDir = Path.GetFullPath(Path.Combine(GetThisFileDirectory(), "../../api"));

        // Environment variables are added after the JSON file, so they override it, and a missing
        // appsettings.json is not an error.
        var config = new ConfigurationBuilder()
            .SetBasePath(projectDir)
            .AddJsonFile("appsettings.json", optional: true)
            .AddEnvironmentVariables()
            .Build();

        var connectionString = config.GetConnectionString("DefaultConnection")
            ?? throw new InvalidOperationException("'DefaultConnection' connection string not found. Set the ConnectionStrings__DefaultConnection environment variable to a valid SQL Server connection string.");

        var optionsBuilder = new DbContextOptionsBuilder<DbContexts.DbCtx>();

        optionsBuilder.UseSqlServer(connectionString);

        return new DbContexts.DbCtx(optionsBuilder.Options, null);
    }
}
