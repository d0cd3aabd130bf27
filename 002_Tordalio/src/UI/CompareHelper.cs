using System;

namespace Tordalio.UI
{
    /// <summary>
    /// Comparison of edited numbers that ignores the rounding noise of an edit box: two values
    /// are equal when they differ by no more than a millionth of their size (or of 1 near zero).
    /// </summary>
    internal static class CompareHelper
    {
        private const double RelativeTolerance = 1e-6;

        public static bool IsEqual(double a, double b)
        {
            if (double.IsNaN(a) || double.IsNaN(b))
            {
                return double.IsNaN(a) && double.IsNaN(b);
            }
            double scale = Math.Max(1.0, Math.Max(Math.Abs(a), Math.Abs(b)));
            return Math.Abs(a - b) <= RelativeTolerance * scale;
        }
    }
}
