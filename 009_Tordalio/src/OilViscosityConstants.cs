/*
 * Bounds for the oil viscosity, with _IP and _SI defaults.
 */
namespace Tordalio
{
    public static class OilViscosityConstants
    {
        public const int Max = 9999;
        public const int Min = 0;
        public const double Default_IP = 1.7;
        public const double Default_SI = 170;
    }
}
