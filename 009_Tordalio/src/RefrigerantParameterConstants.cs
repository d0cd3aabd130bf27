/*
 * Int bounds from -273 to 999, with one double default for each unit system named by the suffix,
 * IP or SI.
 */
namespace Tordalio
{
    public static class RefrigerantParameterConstants
    {
        public const int Max = 999;
        public const int Min = -273;
        public const double Default_IP = 122.0;
        public const double Default_SI = 50.0;
    }
}
