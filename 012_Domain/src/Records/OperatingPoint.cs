using Domain.Extensions;
using Domain.Limits;

namespace Domain.Records;

/// <summary>
/// Sample Input of Evaporating Temperature (T0) and Condensing Temperature (TC)
/// </summary>
/// <param name="T0">Evaporating Temperature</param>
/// <param name="TC">Condensing Temperature</param>
public record OperatingPoint(double T0, double TC)
{
    /// <summary>
    /// Point X maps to T0 and Y maps to TC, so a point plotted on a limit map converts to an
    /// operating point in both directions without any other change.
    /// </summary>
    public static implicit operator OperatingPoint(Point op) => new(op.X, op.Y);
    public static implicit operator Point(OperatingPoint op) => new(op.T0, op.TC);
}
