/*
 * Same bounds and defaults as SubcoolingConstants: 0 to 999, 5.0 for SI and 9.0 for IP, declared
 * here in IP-then-SI order.
 */
namespace Tordalio
{
    public static class SuperheatingConstants
    {
        public const int Max = 999;
        public const int Min = 0;
        public const double Default_IP = 9.0;
        public const double Default_SI = 5.0;
    }
}
