using System;
using System.Collections.Generic;
using System.Linq;

namespace TordalioTypes.Queries
{
    /// <summary>
    /// SQL texts of the engine's data queries. Values go into the query as named parameters, which
    /// the caller passes to SqlDataBase.SqlQuery with the names given here; only a language code,
    /// which selects a column, is written into the text.
    /// Tables read besides product: cmrc02_options (OptionID, objType, token_input,
    /// token_selection, token_extendOfDelivery, token_functionality, isChildOf), one row per
    /// CM-RC-02 option; cmrc02_combinations (compressorType and one column per OptionID holding the
    /// option value), one row per allowed combination; dim_info (modul, EN and one column per
    /// language code), the dimension legend per module; iq_module (compressorType), the
    /// compressors that offer the optional IQ module drawing.
    /// </summary>
    public static class TordalioDataQueries
    {
        /// <summary>
        /// The CM-RC-02 inputs, one row per check box ("cb") or drop-down ("dd") option:
        /// OptionID, objType, token_input.
        /// </summary>
        public static string GetCMRC02TokensQuery()
        {
            return " SELECT OptionID, objType, token_input " +
                   " FROM cmrc02_options " +
                   " WHERE objType IN ('cb', 'dd') ";
        }

        /// <summary>
        /// The option rows for the requested option IDs (the keys of requestValues) and the rows
        /// that belong to them (isChildOf): OptionID, token_selection, token_extendOfDelivery,
        /// token_functionality, isChildOf. The keys go as parameters @OptionID0, @OptionID1, ...
        /// in the order of requestValues.Keys (see GetCMRC02TokensParams).
        /// </summary>
        public static string GetCMRC02TokensQuery(Dictionary<string, int> requestValues)
        {
            string ids = string.Join(", ", requestValues.Keys.Select((key, i) => "@OptionID" + i.ToString()));
            return " SELECT OptionID, token_selection, token_extendOfDelivery, token_functionality, isChildOf " +
                   " FROM cmrc02_options " +
                   " WHERE OptionID IN (" + ids + ") OR isChildOf IN (" + ids + ") ";
        }

        /// <summary>
        /// The parameters of GetCMRC02TokensQuery(requestValues).
        /// </summary>
        public static Dictionary<string, object> GetCMRC02TokensParams(Dictionary<string, int> requestValues)
        {
            return requestValues.Keys.Select((key, i) => new KeyValuePair<string, object>("@OptionID" + i.ToString(), key)).ToDictionary(p => p.Key, p => p.Value);
        }

        /// <summary>
        /// The allowed CM-RC-02 option combinations of a compressor, parameter @compressorType;
        /// each row holds the option values keyed by OptionID.
        /// </summary>
        public static string GetCMRC02CombinationsQuery()
        {
            return " SELECT * " +
                   " FROM cmrc02_combinations " +
                   " WHERE compressorType = @compressorType ";
        }

        /// <summary>
        /// Returns rows when CM-RC-02 options are held in the database, which makes the accessory
        /// visible.
        /// </summary>
        public static string CheckIfCMRC02IsVisibleQuery()
        {
            return " SELECT OptionID FROM cmrc02_options ";
        }

        /// <summary>
        /// The module of a product, parameter @productName; the first column is the module name.
        /// </summary>
        public static string GetModuleByProductName()
        {
            return " SELECT modul " +
                   " FROM product " +
                   " WHERE name0 = @productName ";
        }

        /// <summary>
        /// The dimension legend of a module in English (EN) and in the language lang (LNG). The
        /// module goes as parameter @module with the value module.
        /// </summary>
        public static string GetDimensionInformation(string lang, string module)
        {
            return " SELECT EN, " + lang + " AS LNG " +
                   " FROM dim_info " +
                   " WHERE modul = @module ";
        }

        /// <summary>
        /// Returns a row when the compressor offers the optional IQ module drawing; the compressor
        /// compr goes as parameter @compressorType.
        /// </summary>
        public static string ShowIQModuleCheckbox(string compr)
        {
            return " SELECT compressorType " +
                   " FROM iq_module " +
                   " WHERE compressorType = @compressorType ";
        }
    }
}
