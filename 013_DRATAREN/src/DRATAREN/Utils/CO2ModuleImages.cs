/*
 * Short lowercase codes for three CO2 module image kinds.
 */
namespace DRATAREN.Utils
{
    public static class CO2ModuleImages
    {
        public const string LogPh = "ph";
        public const string HeatRec = "hr";
        public const string CO2 = "co2";
    }
}
