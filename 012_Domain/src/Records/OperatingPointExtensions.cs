namespace Domain.Records;

public static class OperatingPointExtensions
{
    /// <summary>
    /// Applies one temperature conversion to both T0 and TC, e.g.
    /// <c>op.Convert(UnitConverter.KelvinToCelsius)</c>.
    /// </summary>
    public static OperatingPoint Convert(this OperatingPoint operatingPoint, Func<double, double> conversion) =>
        new(conversion(operatingPoint.T0), conversion(operatingPoint.TC));
}
