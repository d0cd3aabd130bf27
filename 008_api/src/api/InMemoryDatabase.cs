/*
 * Loads a SQLite file database, named by the DefaultConnection connection string, into an open
 * in-memory connection. GetConnection checks the encryption password against the build kind, opens
 * the in-memory connection, and then passes it to a plain or an encrypted copy path. Both paths
 * return that same open connection to the caller.
 */
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Configuration;

namespace api;

public static class InMemoryDatabase
{
    public static SqliteConnection GetConnection(bool isDesktopAppBuild, IConfigurationManager configurationManager)
    {
        var connectionString = configurationManager["sqliteEncryptionPass"];
        if (!isDesktopAppBuild && !string.IsNullOrEmpty(connectionString))
        {
            throw new InvalidOperationException("SQLite encryption is only supported for desktop app builds.");
        }

        if (isDesktopAppBuild && string.IsNullOrEmpty(connectionString))
        {
            throw new InvalidOperationException("SQLite encryption password must be provided for desktop app builds.");
        }
        
        var briroLixConnection = configurationManager.GetConnectionString("DefaultConnection");
        var inMemoryConnection = new SqliteConnection(configurationManager.GetConnectionString("InMemoryConnection"));
        // The connection must be open before either copy path writes into it, and the returned
        // connection stays open for the caller to own.
        inMemoryConnection.Open();

        // The two checks above make a password present exactly when isDesktopAppBuild is true, so
        // this choice follows the build flag alone.
        return isDesktopAppBuild && !string.IsNullOrEmpty(connectionString)
            ? GetConnectionFromEncryptedBriroLixDb(briroLixConnection!, connectionString, inMemoryConnection)
            : GetConnectionFromBriroLixDb(briroLixConnection!, inMemoryConnection);
    }

    private static SqliteConnection GetConnectionFromBriroLixDb(
        string briroLixConnection,
        SqliteConnection inMemoryConnection)
    {
        using var briroLixDbConnection = new SqliteConnection(briroLixConnection);
        briroLixDbConnection.Open();
        // The backup copies the whole file database into the in-memory one, and the using
        // declaration closes the file connection when the method returns.
        briroLixDbConnection.BackupDatabase(inMemoryConnection);

        return inMemoryConnection;
    }

    private static SqliteConnection GetConnectionFromEncryptedBriroLixDb(
        string briroLixConnection,
        string sqliteEncryptionPass,
        SqliteConnection inMemoryConnection)
    {
        SQLitePCL.Batteries_V2.Init();
        
        var outerConnectionStringBuilder = new SqliteConnectionStringBuilder(briroLixConnection);
        outerConnectionStringBuilder.Password = sqliteEncryptionPass;
        using var attachEncryptedDb = inMemoryConnection.CreateCommand();
        attachEncryptedDb.CommandText =
        """

            ATTACH $dataSource AS disk KEY $encryptionPass;
            SELECT sqlcipher_export('main', 'disk');
            DETACH disk;
        """;
        // Only the file path from the connection string is bound here. ATTACH opens the file with
        // the key, sqlcipher_export copies it into the in-memory main database, and DETACH
        // releases the file.
        attachEncryptedDb.Parameters.AddWithValue("$dataSource", outerConnectionStringBuilder.DataSource);
        attachEncryptedDb.Parameters.AddWithValue("$encryptionPass", sqliteEncryptionPass);
        attachEncryptedDb.ExecuteNonQuery();
        
        return inMemoryConnection;
    }
}
