/*
 * Separate int bounds and per-unit-system defaults for the VFR and Tin values; the Tin defaults,
 * 12.0 and 53.6, lie inside -99 to 999.
 */
namespace Tordalio
{
    public static class ShellSide2Constants
    {
        public const int VFR_Max = 99999999;
        public const int VFR_Min = 0;
        public const int Tin_Max = 999;
        public const int Tin_Min = -99;

        public const double VFR_SI = 85.8;
        public const double VFR_IP = 377.52;

        public const double Tin_SI = 12.0;
        public const double Tin_IP = 53.6;
    }
}
