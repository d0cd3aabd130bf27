// Stand-in for the ACP technical data table builder library: builds the technical data table of
// one compressor pack configuration (pack, oil cooler, oil separator, power frequency and each
// compressor with its motor size and speed control) in the column layout its callers read.
using System.Data;
using System.Globalization;
using System.IO;

namespace TORDALIO.ACP.TechnicalDataBuilder
{
    public enum VsdSetting
    {
        None = 0,
        Vsd = 1
    }

    public struct CompressorConfiguration
    {
        public string compressor;
        public int motorSize;
        public VsdSetting vsdSetting;
    }

    public class AcpConfiguration
    {
        public string acpName;
        public string oilCooler;
        public string oilSeparator;
        public int powerFrequency;
        public CompressorConfiguration[] compressorConfig = new CompressorConfiguration[0];
    }

    public class ACPTechnicalDataBuilder
    {
        public enum UnitSystem
        {
            SI,
            IP
        }

        private readonly string databaseFile;
        private readonly UnitSystem unitSystem;

        /// <summary>
        /// file and directory name the technical data database; its path is kept for the caller,
        /// the table itself comes from the configuration.
        /// </summary>
        public ACPTechnicalDataBuilder(string file, string directory, UnitSystem unitSystem)
        {
            this.databaseFile = Path.Combine(directory ?? "", file ?? "");
            this.unitSystem = unitSystem;
        }

        public string DatabaseFile
        {
            get { return databaseFile; }
        }

        /// <summary>
        /// One row per attribute: sort, attributeToken, attributeHeadline, isToken (1 when the
        /// value is a token), attributeUnit and one value column per compressor (up to three;
        /// pack-wide attributes stand in the first).
        /// </summary>
        public DataTable BuildTechnicalDataTable(AcpConfiguration config)
        {
            DataTable t = new DataTable("TechnicalData");
            t.Columns.Add("sort", typeof(int));
            t.Columns.Add("attributeToken", typeof(string));
            t.Columns.Add("attributeHeadline", typeof(string));
            t.Columns.Add("isToken", typeof(int));
            t.Columns.Add("attributeUnit", typeof(string));
            t.Columns.Add("attributeValue1", typeof(string));
            t.Columns.Add("attributeValue2", typeof(string));
            t.Columns.Add("attributeValue3", typeof(string));

            int sort = 0;
            AddRow(t, ++sort, "PAR_Type", "GROUP_General", "", config.acpName);
            AddRow(t, ++sort, "Acc_OCW", "GROUP_General", "", config.oilCooler);
            AddRow(t, ++sort, "Acc_OS", "GROUP_General", "", config.oilSeparator);
            AddRow(t, ++sort, "GLOB_PowerFrequency", "GROUP_General", "Hz", config.powerFrequency.ToString(CultureInfo.InvariantCulture));

            CompressorConfiguration[] cc = config.compressorConfig ?? new CompressorConfiguration[0];
            string[] compr = new string[3];
            string[] motor = new string[3];
            string[] vsd = new string[3];
            for (int i = 0; i < cc.Length && i < 3; i++)
            {
                compr[i] = cc[i].compressor;
                // Motor sizes are kW; in IP units they are given in hp.
                motor[i] = (unitSystem == UnitSystem.IP)
                    ? (cc[i].motorSize / 0.7457).ToString("0.0", CultureInfo.InvariantCulture)
                    : cc[i].motorSize.ToString(CultureInfo.InvariantCulture);
                vsd[i] = (cc[i].vsdSetting == VsdSetting.Vsd) ? "GLOB_Yes" : "GLOB_No";
            }
            AddRow(t, ++sort, "PAR_outCompr", "GROUP_Compressors", "", compr);
            AddRow(t, ++sort, "GLOB_Motor", "GROUP_Compressors", (unitSystem == UnitSystem.IP) ? "hp" : "kW", motor);
            DataRow r = AddRow(t, ++sort, "ACP_VSD", "GROUP_Compressors", "", vsd);
            r["isToken"] = 1;
            return t;
        }

        private static DataRow AddRow(DataTable t, int sort, string token, string headline, string unit, params string[] values)
        {
            DataRow r = t.NewRow();
            r["sort"] = sort;
            r["attributeToken"] = token;
            r["attributeHeadline"] = headline;
            r["isToken"] = 0;
            r["attributeUnit"] = unit;
            r["attributeValue1"] = (values.Length > 0) ? (values[0] ?? "") : "";
            r["attributeValue2"] = (values.Length > 1) ? (values[1] ?? "") : "";
            r["attributeValue3"] = (values.Length > 2) ? (values[2] ?? "") : "";
            t.Rows.Add(r);
            return r;
        }
    }
}
