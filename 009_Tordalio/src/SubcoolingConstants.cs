/*
 * Int bounds from 0 to 999 with defaults of 5.0 for SI and 9.0 for IP, the same numbers
 * SuperheatingConstants uses.
 */
namespace Tordalio
{
    public static class SubcoolingConstants
    {
        public const int Max = 999;
        public const int Min = 0;
        public const double Default_SI = 5.0;
        public const double Default_IP = 9.0;
    }
}
