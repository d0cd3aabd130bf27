/*
 * Carries the text values for one lot sheet as strings. The constructor takes the model details
 * and sets fixed defaults for the remaining labels. SeprResult has two SeprData slots that stay
 * null until they are filled.
 */
namespace Tordalio
{
    public class LotSheetData
    {
        public string Title { get; set; }
        public string Model { get; set; }
        public string Refrigerant { get; set; }
        public string CapacityControl { get; set; }
        public string Cd { get; set; }

        public string Taupunkt { get; set; }
        public string SauggasTemp { get; set; }
        public string NetPower { get; set; }

        public bool lower5kW { get; set; }

        public enSeries series { get; set; }

        /// <summary>
        /// The array reference is readonly, but its two entries can be replaced.
        /// </summary>
        public readonly SeprData[] SeprResult = new SeprData[2];

        public LotSheetData(string t = "", string m = "", string r = "", string cap = "", string cd = "0.25")
        {
            Title = t;
            Model = m;
            Refrigerant = r;
            CapacityControl = cap;
            Cd = cd;

            Taupunkt = "18 °C";
            SauggasTemp = "20°C";
            NetPower = "400V/50Hz";
        }
    }
}
