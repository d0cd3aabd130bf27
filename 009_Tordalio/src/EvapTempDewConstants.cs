/*
 * Range bounds for the dew evaporating temperature, with defaults for _IP and _SI units.
 */
namespace Tordalio
{
    public static class EvapTempDewConstants
    {
        public const int Max = 999;
        public const int Min = -99;
        public const double Default_IP = 39.2;
        public const double Default_SI = 4;
    }
}
