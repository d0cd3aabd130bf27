/*
 * Picks and registers the database provider for the DbCtx context while the web host is being
 * built, then returns a callback to run against the built application. Development uses SQLite
 * from DefaultConnection, a desktop build copies an encrypted SQLite file into a connection opened
 * from InMemoryConnection, and any other case uses SQL Server. Every branch registers DbCtx with
 * scoped context and options lifetimes and split-query loading. The caller must call SetupDb
 * before building the app and then invoke the returned action on the built app.
 */
using Tordalio.Selection.Platform.Data.DbContexts;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using SQLitePCL;

namespace api
{
    public class DbConnectionFactory
    {
        bool _isDesktopAppBuild;
        private bool _isDevelopment;
        /// <summary>
        /// Static so the static setup methods can log; each constructor call overwrites it, and the
        /// setup methods use it null-conditionally.
        /// </summary>
        private static ILogger<DbConnectionFactory> _logger;

        DbConnectionFactory(bool isDesktopAppBuild, bool isDevelopment, ILogger<DbConnectionFactory> logger)
        {
            _isDesktopAppBuild = isDesktopAppBuild;
            _isDevelopment = isDevelopment;
            _logger = logger;
        }

        public static DbConnectionFactory Create(bool isDesktopAppBuild, bool isDevelopment, ILogger<DbConnectionFactory> logger)
        {
            return new DbConnectionFactory(isDesktopAppBuild, isDevelopment, logger);
        }
        
        /// <summary>
        /// The development flag is checked first, so when both flags are true the development
        /// SQLite path is taken. Only the desktop path returns a callback that does any work.
        /// </summary>
        public Action<WebApplication> SetupDb(WebApplicationBuilder builder)
        {

            if (_isDevelopment)
            {
                return SetupSqliteDev(builder);
            }

            if (_isDesktopAppBuild)
            {
                return SetupSqliteDesktop(builder);
            }

            return SetupSqlServer(builder);
        }

        static Action<WebApplication> SetupSqliteDev(WebApplicationBuilder builder)
        {
            _logger?.LogDebug("Using sqlite");
            builder.Services.AddDbContext<DbCtx>(
                o => o.UseSqlite(
                        builder.Configuration.GetConnectionString("DefaultConnection"),
                        ob => ob.UseQuerySplittingBehavior(QuerySplittingBehavior.SplitQuery)
                    )
                , ServiceLifetime.Scoped
                , ServiceLifetime.Scoped
            );

            return _ => { };
        }

        static Action<WebApplication> SetupSqliteDesktop(WebApplicationBuilder builder)
        {
            // Initializes the SQLitePCL native provider before the connection below is opened.
            Batteries_V2.Init();
            var pass = builder.Configuration["sqliteEncryptionPass"];

            // A null or empty pass throws before any connection is opened.
            if (string.IsNullOrEmpty(pass))
            {
                throw new InvalidOperationException("SQLite encryption is missing");
            }
            
            // Only DataSource is read from this builder later; the Password set here is not used
            // further.
            var connBuilder = new SqliteConnectionStringBuilder(
                    builder.Configuration.GetConnectionString("DefaultDesktopConnection")
                ) { Password = pass };
            
            // Create in-memory db
            var inMemoryConnection = new SqliteConnection(
                builder.Configuration.GetConnectionString("InMemoryConnection")
            );
            // This connection stays open after the method returns and is disposed only when the
            // app stops.
            inMemoryConnection.Open();

            // Doubling single quotes keeps both values inside their SQL string literals, so a pass
            // of ab'c becomes ab''c.
            var escapedPass = pass.Replace("'", "''");
            var escapedDataSource = connBuilder.DataSource.Replace("'", "''");

            // Attach disk db to in-memory
            using var command = inMemoryConnection.CreateCommand();
            // Keys the main database, attaches the disk file with the same key, and uses
            // sqlcipher_export to copy the disk contents into main before detaching. Later
            // contexts then work on this copy and not on the file.
            command.CommandText = $$"""

                                    PRAGMA key='{{escapedPass}}';
                                    ATTACH '{{escapedDataSource}}' AS disk KEY '{{escapedPass}}';
                                    SELECT sqlcipher_export('main', 'disk');
                                    DETACH disk;
                                    """;
            
            command.ExecuteNonQuery();
            
            // Contexts receive only the connection string of the open connection, so each context
            // opens its own connection to it.
            builder.Services.AddDbContext<DbCtx>(
                o => o.UseSqlite(
                        inMemoryConnection.ConnectionString,
                        ob => ob.UseQuerySplittingBehavior(QuerySplittingBehavior.SplitQuery)
                    )
                , ServiceLifetime.Scoped
                , ServiceLifetime.Scoped
            );
            
            return app =>
            {
                // Disposal of the connection is deferred until the application is stopping.
                app.Lifetime.ApplicationStopping.Register(()=> inMemoryConnection.Dispose());
            };
        }

        static Action<WebApplication> SetupSqlServer(WebApplicationBuilder builder)
        {
            _logger?.LogDebug("Using SqlServer");
            var connectionString = builder.Configuration.GetConnectionString("DefaultConnection");

            // Only null is rejected here; an empty string would pass this check.
            if (connectionString == null)
            {
                throw new InvalidOperationException("No DefaultConnection set in appsettings.json");
            }

            builder.Services.AddDbContext<DbCtx>(
                o => o.UseSqlServer(
                    connectionString,
                    ob => ob.UseQuerySplittingBehavior(QuerySplittingBehavior.SplitQuery)
                )
                , ServiceLifetime.Scoped
                , ServiceLifetime.Scoped
            );

            return _ => { };
        }
        
    }
}
