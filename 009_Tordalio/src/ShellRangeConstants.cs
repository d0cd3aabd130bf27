/*
 * Int bounds run from 0 to 99999, and both defaults, 20.0 for SI and 2.901 for IP, lie inside
 * them.
 */
namespace Tordalio
{
    public static class ShellRangeConstants
    {
        public const int Max = 99999;
        public const int Min = 0;
        public const double Default_SI = 20.0;
        public const double Default_IP = 2.901;
    }
}
