/*
 * Norm temperature constants in two variants, SI and IP, each with separate values for CO2 and
 * non-CO2 refrigerants. The IP superheat and suction values differ from the SI ones, and every
 * subcooling difference is zero.
 */
namespace Tordalio.Selection.Platform.Utils
{
    public static class NormTemperatures
    {
        public static class SI
        {
            public const double CO2Superheat = 10;
            public const double CO2SubcoolingDifference = 0;
            public const double NonCO2SuctionGasTemperature = 20;
            public const double NonCO2SubcoolingDifference = 0;
        }

        public static class IP
        {
            public const double CO2Superheat = 11.11111111111111;
            public const double CO2SubcoolingDifference = 0;
            public const double NonCO2SuctionGasTemperature = 18.333333333333332;
            public const double NonCO2SubcoolingDifference = 0;
        }
    }
}
