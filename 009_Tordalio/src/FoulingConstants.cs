/*
 * Fouling bounds, with separate _SI and _IP defaults for when water is selected and when another
 * fluid is selected.
 */
namespace Tordalio
{
    public static class FoulingConstants
    {
        public const int Max = 99;
        public const int Min = 0;
        public const double Default_SI_WaterSelected = 1.8e-5;
        public const double Default_IP_WaterSelected = 0.000102;
        public const double Default_SI_OtherSelected = 4.3e-5;
        public const double Default_IP_OtherSelected = 0.000243;
    }
}
