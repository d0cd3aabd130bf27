namespace Domain.Extensions;

/// <summary>
/// A point of a limit map: X is the evaporating temperature (T0), Y the condensing temperature
/// (TC), both in °C as the limit regions store them.
/// </summary>
public record struct Point(double X, double Y);
