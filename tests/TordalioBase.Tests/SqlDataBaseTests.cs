/*
 * Builds a SQLite file at the path from GlobalOptions before the first test, with a product table
 * and a token table. It then tests the path setting, parameterised row reading, failure on bad SQL
 * and token lookup against that file.
 */
using Microsoft.Data.Sqlite;
using Tordalio;

namespace TordalioBase.Tests;

/// <summary>
/// Desktop mode reads the SQLite file that GlobalOptions.PathToDataBase names.
/// </summary>
public class SqlDataBaseTests
{
    private static readonly object Gate = new();
    /// <summary>
    /// xUnit creates a new instance for each test, so this static flag and the lock keep the file
    /// from being rebuilt by later tests.
    /// </summary>
    private static bool created;

    public SqlDataBaseTests()
    {
        lock (Gate)
        {
            if (created) return;
            var file = GlobalOptions.PathToDataBase;
            Directory.CreateDirectory(Path.GetDirectoryName(file)!);
            // Removes any file left over from an earlier run, so the CREATE TABLE statements do
            // not hit existing tables.
            File.Delete(file);
            // Pooling is off so that disposing the connection releases the file before the tests
            // open it.
            using (var c = new SqliteConnection("Data Source=" + file + ";Pooling=False"))
            {
                c.Open();
                var cmd = c.CreateCommand();
                // The trailing spaces in 'CS.95  ' test trimming, the NULL note tests the Null
                // type, and the empty FR cell and '##EMPTY##' test the token fallbacks.
                cmd.CommandText =
                    "CREATE TABLE product (name TEXT, cr INTEGER, capa REAL, note TEXT);" +
                    "INSERT INTO product VALUES ('CS.95  ', 4, 12.5, NULL), ('CS.105', 6, 20.25, 'x');" +
                    "CREATE TABLE token (tokenID TEXT, CN TEXT, DE TEXT, EN TEXT, ES TEXT, FR TEXT, ID TEXT, IT TEXT, JP TEXT, KO TEXT, PT TEXT, RU TEXT, VN TEXT, FI TEXT, TH TEXT);" +
                    "INSERT INTO token (tokenID, DE, EN, FR) VALUES ('Lbl_Capa', 'Leistung', 'Capacity', ''), ('Lbl_Empty', '##EMPTY##', 'x', NULL);";
                cmd.ExecuteNonQuery();
            }
            // Set only after the script has run, so a failed build is tried again by the next
            // test.
            created = true;
        }
    }

    [Fact]
    public void PathToDataBase_ResolvesTheBackslashSettingUnderAppData()
    {
        Assert.Equal(Path.Combine(AppContext.BaseDirectory, "App_Data", "db", "sqlitedb.db"), GlobalOptions.PathToDataBase);
    }

    [Fact]
    public void SqlQuery_ReadsRowsWithParameters()
    {
        // Both rows have a cr of at least 4, and ORDER BY puts CS.95 (cr 4) first.
        var res = new SqlDataBase().SqlQuery("SELECT name, cr, capa, note FROM product WHERE cr >= @cr ORDER BY cr",
            new Dictionary<string, object> { { "@cr", 4 } });

        Assert.True(res.Success);
        Assert.Equal(2, res.Data.Count);
        var row = res.Data[0];
        Assert.Equal("CS.95", row["name"].s);           // strings come back trimmed
        Assert.Equal(enSqlResType.Int, row["cr"].type);  // SQLite's long is read as int
        Assert.Equal(4, row["cr"].i);
        Assert.Equal(12.5, row["capa"].d);
        Assert.Equal(enSqlResType.Null, row["note"].type);
    }

    [Fact]
    public void SqlQuery_WithBadSql_ReportsNoSuccess()
    {
        Assert.False(new SqlDataBase().SqlQuery("SELECT * FROM missing_table").Success);
    }

    [Theory]
    [InlineData("Lbl_Capa", enLanguage.DE, "Leistung")]
    [InlineData("Lbl_Capa", enLanguage.FR, "Capacity")]   // empty cell falls back to English
    [InlineData("Lbl_Empty", enLanguage.DE, "")]          // marker for a meant-empty text
    [InlineData("Lbl_Nothing", enLanguage.DE, "**Lbl_Nothing**")]
    public void Token_ReadsTheTokenTable(string tok, enLanguage lang, string expected)
    {
        // Lbl_Nothing has no row, so its name comes back wrapped in double asterisks.
        Assert.Equal(expected, DataBase.Token(tok, lang));
    }
}
