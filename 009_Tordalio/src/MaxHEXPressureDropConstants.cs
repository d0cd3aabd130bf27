/*
 * Bounds for the heat-exchanger pressure drop, with _IP and _SI defaults.
 */
namespace Tordalio
{
    public static class MaxHEXPressureDropConstants
    {
        public const int Max = 99999;
        public const int Min = 0;
        public const double Default_IP = 36.26;
        public const double Default_SI = 250;
    }
}
