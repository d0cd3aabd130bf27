namespace Tordalio.Selection.Platform.Utils;

/// <summary>
/// 1-D golden-section maximiser used to pick the transcritical gas-cooler high-side pressure
/// that maximises the optimiser objective (typically COP).
///
/// <para>The caller supplies the objective as an async callback; the objective is responsible
/// for running the inner system evaluation at the candidate pressure.</para>
///
/// <para>When the objective slopes the same way at both ends of the search domain, the
/// better bound is returned without a line search.</para>
/// </summary>
public static class GoldenSectionOptimizer
{
    private const double Phi = 0.6180339887498949;
    private const double SlopeProbeStepPa = 10000;

    public static async Task<double> FindOptimalPressure(
        Func<double, Task<double>> objective,
        double lowerBoundPa,
        double upperBoundPa,
        double toleranceBar,
        int maxEvaluations)
    {
        if (upperBoundPa <= lowerBoundPa)
        {
            throw new ArgumentException("upperBoundPa must exceed lowerBoundPa");
        }

        if (toleranceBar <= 0)
        {
            throw new ArgumentException("toleranceBar must be positive");
        }

        if (maxEvaluations < 4)
        {
            throw new ArgumentException("maxEvaluations must be at least 4");
        }

        // Each probe is a full objective evaluation, so four evaluations are spent here before any
        // line search starts.
        double slopeAtLower = await objective(lowerBoundPa + SlopeProbeStepPa) - await objective(lowerBoundPa);
        double slopeAtUpper = await objective(upperBoundPa) - await objective(upperBoundPa - SlopeProbeStepPa);

        // A sign of zero on both sides also counts as a match. With flat ends, lowerBoundPa is
        // returned.
        if (Math.Sign(slopeAtLower) == Math.Sign(slopeAtUpper))
        {
            return slopeAtLower > 0 ? upperBoundPa : lowerBoundPa;
        }

        // The tolerance is given in bar and the bounds in Pa. For example, 0.1 bar becomes 10000
        // Pa.
        double tolerancePa = toleranceBar * 100000.0;
        double a = lowerBoundPa;
        double b = upperBoundPa;
        double c = b - ((b - a) * Phi);
        double d = a + ((b - a) * Phi);
        double fc = await objective(c);
        double fd = await objective(d);

        // The count starts at 6 to include the four slope probes plus fc and fd. Each loop pass
        // then adds one evaluation.
        for (int evaluations = 6; b - a > tolerancePa && evaluations < maxEvaluations; evaluations++)
        {
            // On ties the left part of the interval is discarded. A -Infinity from a failed
            // evaluation steers the search away from that side.
            if (fc > fd)
            {
                b = d;
                d = c;
                fd = fc;
                c = b - ((b - a) * Phi);
                fc = await objective(c);
            }
            else
            {
                a = c;
                c = d;
                fc = fd;
                d = a + ((b - a) * Phi);
                fd = await objective(d);
            }
        }

        return (a + b) / 2.0;
    }
}
