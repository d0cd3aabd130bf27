/*
 * EF Core context over a SQLite file that holds DiagramData rows. Each instance reads
 * appsettings.json from the current directory and uses its LimitsDbConnectionString value as the
 * data source. It also logs SQL at information level to the console.
 */
using DRATAREN.DTOs;

namespace DRATAREN.DbContexts;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Diagnostics;
using Microsoft.Extensions.Configuration;
using System;
using System.IO;
using Microsoft.Extensions.Logging;

public class LimitsDbContext : DbContext
{
    public LimitsDbContext()
    {
        // EnsureCreated builds the schema if the database does not exist; an existing database is
        // left as it is, so model changes don't reach it.
        Database.EnsureCreated();
    }

    public DbSet<DiagramData> DiagramData { get; set; }

    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
    {
        var builder = new ConfigurationBuilder()
            .SetBasePath(Directory.GetCurrentDirectory())
            .AddJsonFile("appsettings.json");
        var configuration = builder.Build();


        // The value is used as the SQLite data source, and the builder below turns it into a full
        // connection string.
        string connectionString = configuration.GetSection("ConnectionStrings")["LimitsDbConnectionString"];

        var stringb = new Microsoft.Data.Sqlite.SqliteConnectionStringBuilder
        {
            DataSource = connectionString
        };
        optionsBuilder.UseSqlite(stringb.ConnectionString).EnableSensitiveDataLogging(true).LogTo(Console.WriteLine, LogLevel.Information);
        optionsBuilder.EnableSensitiveDataLogging(true);
    }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        base.OnModelCreating(modelBuilder);
        modelBuilder.Entity<DiagramData>().HasKey(diagramData => diagramData.Id);
        
        // Uses the same six fields as DiagramData.Equals, so saving a row equal to a stored one
        // fails with a constraint error.
        modelBuilder.Entity<DiagramData>()
            .HasIndex(d => new
            {
                d.DiagramFilenameId,
                d.Refrigerant,
                d.Compressor,
                d.OpMode,
                d.UserGroup,
                d.CrStep
            })
            .IsUnique()
            .HasDatabaseName("IX_DiagramData_Unique");
            
        // Non-unique index for lookups by refrigerant and compressor.
        modelBuilder.Entity<DiagramData>()
            .HasIndex(d => new
            {
                d.Refrigerant,
                d.Compressor
            })
            .HasDatabaseName("IX_DiagramData_Refrigerant_Compressor");
    }
}
