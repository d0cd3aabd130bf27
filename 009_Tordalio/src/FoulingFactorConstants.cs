/*
 * Fouling factor bounds and a single default that is the same for every unit system.
 */
namespace Tordalio
{
    public static class FoulingFactorConstants
    {
        public const int Max = 99;
        public const int Min = 0;
        public const double Default = 1E-6;
    }
}
