/*
 * Int bounds from 0 to 999 with defaults of 0.5 for SI and 0.9 for IP.
 */
namespace Tordalio
{
    public static class TeDewRangeConstants
    {
        public const int Max = 999;
        public const int Min = 0;
        public const double Default_IP = 0.9;
        public const double Default_SI = 0.5;
    }
}
