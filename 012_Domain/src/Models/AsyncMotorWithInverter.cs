/*
 * Plain data holder with no logic: fixed numeric constants for iteration limits and tolerances,
 * plus settable real and complex-valued properties.
 */
using System.Numerics;

namespace Domain.Models;

public class AsyncMotorWithInverter
{
    public const int maxIterationSteps = 12;
    public const double maxAllowedEpsilon = 1e-1;
    public const double epsilon = 1e-4;
    public const double stepWidth = 0.02;
    public double Voltage { get; set; }
    public double PowerConsumption { get; set; }
    public double RotorReactance { get; set; }

    /// <summary>
    /// Complex values come from System.Numerics, so each carries a real and an imaginary part.
    /// </summary>
    public Complex Ffmm { get; set; }

    public Complex Stator { get; set; }
    public Complex AirGap { get; set; }
    public Complex FerritCore { get; set; }
    public Complex Fm { get; set; }
}
