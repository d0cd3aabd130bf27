/*
 * Looks up texts by token and language. On the first lookup, while the cache is empty, the whole
 * token table is read into a static concurrent dictionary. Each row becomes an array of 14 texts
 * indexed by the enLanguage value. Token falls back to other languages and then to a default, and
 * it maps an empty-text marker to "".
 */
namespace Tordalio
{
    using System.Collections.Concurrent;

    public class DataBase
    {
        private static ConcurrentDictionary<string, string[]> db_Token = new ConcurrentDictionary<string, string[]>();
        /// <summary>
        /// Array size for each token. Lookups index it by the enLanguage value, so that value must
        /// be below 14.
        /// </summary>
        private const int LanguageCount = 14;

        private static void LoadTokensFromDataBase()
        {
            SqlDataBase base2 = new SqlDataBase();
            SqlDBResult result = base2.SqlQuery("SELECT * FROM token", null);
            if (result.Success)
            {
                foreach (System.Collections.Generic.Dictionary<string, SqlDBResult.value> dictionary in result.Data)
                {
                    string key = dictionary["tokenID"].s;
                    // Rows with an empty tokenID are skipped.
                    if (key != "")
                    {
                        string[] values = new string[LanguageCount];
                        for (int i = 0; i < LanguageCount; i++)
                        {
                            // The column name is the enum member's name. A missing column gives
                            // "".
                            string name = ((enLanguage) i).ToString();
                            values[i] = dictionary.ContainsKey(name) ? dictionary[name].s : "";
                        }
                        // When tokenIDs repeat, the first row wins. TryAdd also keeps the first
                        // entry if two loads run at the same time.
                        if (!db_Token.ContainsKey(key))
                        {
                            db_Token.TryAdd(key, values);
                        }
                    }
                }
            }
        }

        public static string Token(string tok, enLanguage lang, string defText = null)
        {
            // Loads only while the cache is empty. If the query fails or yields no usable rows,
            // each call queries again.
            if (db_Token.Count == 0)
            {
                LoadTokensFromDataBase();
            }
            string str = null;
            if (db_Token.TryGetValue(tok, out string[] t) && (t != null))
            {
                str = t[(int) lang];
                if (string.IsNullOrEmpty(str))
                {
                    // When the requested language has no text, the texts at indices 2 and then 1
                    // are tried. Index 0 is never used as a fallback.
                    for (int i = 2; i >= 1; i--)
                    {
                        str = t[i];
                        if (!string.IsNullOrEmpty(str))
                        {
                            break;
                        }
                    }
                }
            }
            if (string.IsNullOrEmpty(str))
            {
                // With no text found and no default, the token is wrapped in asterisks, so "OK"
                // gives "**OK**".
                str = (defText == null) ? ("**" + tok + "**") : defText;
            }
            // Checked last, so the marker turns into "" whether it comes from the table or from
            // defText.
            if (str == "##EMPTY##")
            {
                str = "";
            }
            return str;
        }
    }
}
