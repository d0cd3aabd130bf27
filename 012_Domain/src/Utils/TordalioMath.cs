namespace Domain.Utils;

public static class TordalioMath
{
    /// <summary>
    /// Evaluates c[0] + c[1]·x + c[2]·x² + … (coefficients in ascending order) by Horner's rule.
    /// </summary>
    public static double Polynomial(IReadOnlyList<double> coefficients, double x)
    {
        double result = 0d;
        for (int i = coefficients.Count - 1; i >= 0; i--)
        {
            result = result * x + coefficients[i];
        }

        return result;
    }

    /// <summary>
    /// Cross-section area π·d²/4 of a circle with the given diameter.
    /// </summary>
    public static double CircleCrossSectionArea(double diameter) => Math.PI * diameter * diameter / 4d;
}
