using Domain.Extensions;
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Domain.Records;

namespace Domain.Limits;

/// <summary>
/// Where an operating point lies relative to one limit region.
/// </summary>
/// <param name="OperatingPointLimitPosition">Inside, or the limit that is crossed.</param>
/// <param name="ValidTemp">
/// Outside the region: the nearest admissible value (°C) of the crossed temperature, i.e. the
/// region's bound of T0 at the point's TC (Low/HighEvapTemp) or of TC at the point's T0
/// (Low/HighCondTemp). Null inside the region.
/// </param>
/// <param name="TemperatureDeviation">Distance (K) from the point to that bound; 0 inside.</param>
public record OperatingPointLimitStatus(
    OperatingPointLimitPosition OperatingPointLimitPosition,
    double? ValidTemp,
    double TemperatureDeviation);

public static class Limits
{
    /// <summary>
    /// Locates an operating point (T0 on X, TC on Y, both °C) against a limit region polygon. A
    /// point on the border counts as inside. Outside, the crossed limit is the one the point is
    /// nearest to, measured along T0 at constant TC and along TC at constant T0.
    /// </summary>
    public static OperatingPointLimitStatus GetOPPositionRegardingLimitRegions(this OperatingPoint operatingPoint, LimitsRegions limitsRegions)
    {
        var polygon = limitsRegions.Points;
        double t0 = operatingPoint.T0;
        double tc = operatingPoint.TC;

        if (polygon.Count == 0)
            return new OperatingPointLimitStatus(OperatingPointLimitPosition.LowT0, null, double.MaxValue);

        if (IsInsideOrOnBorder(polygon, t0, tc))
            return new OperatingPointLimitStatus(OperatingPointLimitPosition.InsideLimits, null, 0d);

        OperatingPointLimitStatus? best = null;

        // Along TC at the point's T0: the region's TC values on the vertical line X = T0.
        var tcCrossings = Crossings(polygon, t0, vertical: true);
        if (tcCrossings.Count > 0)
        {
            var above = tcCrossings.Where(y => y > tc).DefaultIfEmpty(double.NaN).Min();
            var below = tcCrossings.Where(y => y < tc).DefaultIfEmpty(double.NaN).Max();
            if (!double.IsNaN(below))
                best = Nearer(best, new OperatingPointLimitStatus(OperatingPointLimitPosition.HighTc, below, tc - below));
            if (!double.IsNaN(above))
                best = Nearer(best, new OperatingPointLimitStatus(OperatingPointLimitPosition.LowTc, above, above - tc));
        }

        // Along T0 at the point's TC: the region's T0 values on the horizontal line Y = TC.
        var t0Crossings = Crossings(polygon, tc, vertical: false);
        if (t0Crossings.Count > 0)
        {
            var right = t0Crossings.Where(x => x > t0).DefaultIfEmpty(double.NaN).Min();
            var left = t0Crossings.Where(x => x < t0).DefaultIfEmpty(double.NaN).Max();
            if (!double.IsNaN(left))
                best = Nearer(best, new OperatingPointLimitStatus(OperatingPointLimitPosition.HighT0, left, t0 - left));
            if (!double.IsNaN(right))
                best = Nearer(best, new OperatingPointLimitStatus(OperatingPointLimitPosition.LowT0, right, right - t0));
        }

        if (best != null)
            return best;

        // Neither line meets the region: the point lies beyond a corner, report the T0 bound.
        double minT0 = polygon.Min(p => p.X);
        double maxT0 = polygon.Max(p => p.X);
        return t0 < minT0
            ? new OperatingPointLimitStatus(OperatingPointLimitPosition.LowT0, minT0, minT0 - t0)
            : new OperatingPointLimitStatus(OperatingPointLimitPosition.HighT0, maxT0, t0 - maxT0);
    }

    private static OperatingPointLimitStatus Nearer(OperatingPointLimitStatus? current, OperatingPointLimitStatus candidate) =>
        current == null || candidate.TemperatureDeviation < current.TemperatureDeviation ? candidate : current;

    /// <summary>
    /// Even-odd rule; points on an edge are inside.
    /// </summary>
    private static bool IsInsideOrOnBorder(IReadOnlyList<Point> polygon, double x, double y)
    {
        bool inside = false;
        for (int i = 0, j = polygon.Count - 1; i < polygon.Count; j = i++)
        {
            var a = polygon[i];
            var b = polygon[j];
            if (IsOnSegment(a, b, x, y))
                return true;
            if ((a.Y > y) != (b.Y > y) && x < (b.X - a.X) * (y - a.Y) / (b.Y - a.Y) + a.X)
                inside = !inside;
        }

        return inside;
    }

    private static bool IsOnSegment(Point a, Point b, double x, double y)
    {
        const double tolerance = 1e-9;
        double cross = (b.X - a.X) * (y - a.Y) - (b.Y - a.Y) * (x - a.X);
        if (Math.Abs(cross) > tolerance * Math.Max(1d, Math.Abs(b.X - a.X) + Math.Abs(b.Y - a.Y)))
            return false;
        return x >= Math.Min(a.X, b.X) - tolerance && x <= Math.Max(a.X, b.X) + tolerance
            && y >= Math.Min(a.Y, b.Y) - tolerance && y <= Math.Max(a.Y, b.Y) + tolerance;
    }

    /// <summary>
    /// Where the polygon's edges meet the line X = value (vertical) or Y = value: the Y or X values.
    /// </summary>
    private static List<double> Crossings(IReadOnlyList<Point> polygon, double value, bool vertical)
    {
        var crossings = new List<double>();
        for (int i = 0, j = polygon.Count - 1; i < polygon.Count; j = i++)
        {
            var (a0, a1) = vertical ? (polygon[i].X, polygon[i].Y) : (polygon[i].Y, polygon[i].X);
            var (b0, b1) = vertical ? (polygon[j].X, polygon[j].Y) : (polygon[j].Y, polygon[j].X);
            if (a0 == b0)
            {
                if (a0 == value)
                {
                    crossings.Add(a1);
                    crossings.Add(b1);
                }
                continue;
            }

            if (value < Math.Min(a0, b0) || value > Math.Max(a0, b0))
                continue;
            crossings.Add(a1 + (b1 - a1) * (value - a0) / (b0 - a0));
        }

        return crossings;
    }
}
