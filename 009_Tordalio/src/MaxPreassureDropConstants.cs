/*
 * Bounds for the maximum pressure drop, with _SI and _IP defaults.
 */
namespace Tordalio
{
    public static class MaxPreassureDropConstants
    {
        public const int Max = 99999;
        public const int Min = 0;
        public const double Default_SI = 50;
        public const double Default_IP = 7.252;
    }
}
