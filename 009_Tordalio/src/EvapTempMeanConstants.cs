/*
 * Range bounds and one unit-independent default for the mean evaporating temperature.
 */
namespace Tordalio
{
    public static class EvapTempMeanConstants
    {
        public const int Max = 999;
        public const int Min = -99;
        public const double Default = 0;
    }
}
