/*
 * Checks unit conversions against known physical values, table-driven: the dictionary maps each
 * converter's name to its method, so one theory can take the name as inline data. It also checks
 * the unit and value a user sees for a Kelvin temperature in each unit system, and the order of
 * polynomial coefficients.
 */
using Domain.Models;
using Domain.Utils;

namespace Domain.Tests;

public class UnitConverterTests
{
    /// <summary>
    /// The keys come from nameof, so a renamed method still matches its inline data.
    /// </summary>
    private static readonly Dictionary<string, Func<double, double>> Conversions = new()
    {
        [nameof(UnitConverter.CelsiusToKelvin)] = UnitConverter.CelsiusToKelvin,
        [nameof(UnitConverter.KelvinToFahrenheit)] = UnitConverter.KelvinToFahrenheit,
        [nameof(UnitConverter.FahrenheitToKelvinDifference)] = UnitConverter.FahrenheitToKelvinDifference,
        [nameof(UnitConverter.KelvinToFahrenheitDifference)] = UnitConverter.KelvinToFahrenheitDifference,
        [nameof(UnitConverter.PascalToBar)] = UnitConverter.PascalToBar,
        [nameof(UnitConverter.PascalToPsig)] = UnitConverter.PascalToPsig,
        [nameof(UnitConverter.WattTokBtuPerHour)] = UnitConverter.WattTokBtuPerHour,
        [nameof(UnitConverter.KgPerSecondToPoundPerHour)] = UnitConverter.KgPerSecondToPoundPerHour,
        [nameof(UnitConverter.CubicMeterPerSecondToCubicFootPerHour)] = UnitConverter.CubicMeterPerSecondToCubicFootPerHour,
        [nameof(UnitConverter.CubicMeterPerHourToAmericanGallonPerMinute)] = UnitConverter.CubicMeterPerHourToAmericanGallonPerMinute,
    };

    /// <summary>
    /// PascalToPsig gives 0 at 101325 Pa, so psig counts from one standard atmosphere; the
    /// difference converters only scale, so 18 °F is 10 K, with no offset.
    /// </summary>
    [Theory]
    [InlineData(nameof(UnitConverter.CelsiusToKelvin), -10, 263.15)]
    [InlineData(nameof(UnitConverter.KelvinToFahrenheit), 273.15, 32)]
    [InlineData(nameof(UnitConverter.FahrenheitToKelvinDifference), 18, 10)]
    [InlineData(nameof(UnitConverter.KelvinToFahrenheitDifference), 10, 18)]
    [InlineData(nameof(UnitConverter.PascalToBar), 1_500_000, 15)]
    [InlineData(nameof(UnitConverter.PascalToPsig), 101_325, 0)]
    [InlineData(nameof(UnitConverter.WattTokBtuPerHour), 10_000, 34.1214)]
    [InlineData(nameof(UnitConverter.KgPerSecondToPoundPerHour), 1, 7936.64)]
    [InlineData(nameof(UnitConverter.CubicMeterPerSecondToCubicFootPerHour), 1, 127132.8)]
    [InlineData(nameof(UnitConverter.CubicMeterPerHourToAmericanGallonPerMinute), 1, 4.40287)]
    public void Conversion_IsPhysicallyRight(string conversion, double value, double expected)
    {
        // The tolerance is 1e-3 times the expected value but never below 1e-3 absolute; for
        // 127132.8 it allows about 127, and for the 0 psig case it allows 0.001.
        Assert.Equal(expected, Conversions[conversion](value), 1e-3 * Math.Max(1, Math.Abs(expected)));
    }

    [Theory]
    [InlineData(UnitSystem.SI, TemperatureUnit.Celsius, -10)]
    [InlineData(UnitSystem.IP, TemperatureUnit.Fahrenheit, 14)]
    public void UserTemperature_FollowsUnitSystem(UnitSystem unitSystem, TemperatureUnit unit, double value)
    {
        // 263.15 K is shown as -10 °C in SI and as 14 °F in IP.
        var (convertedUnit, convertedValue) = UnitConverter.GetUnitAndConvertedTemperatureForUnitSystem(263.15, unitSystem);

        Assert.Equal(unit, convertedUnit);
        Assert.Equal(value, convertedValue, 1e-9);
    }

    /// <summary>
    /// With ascending order the sum is 1 + 4 + 12 = 17; descending order would give 4 + 4 + 3 = 11.
    /// </summary>
    [Fact]
    public void Polynomial_TakesCoefficientsInAscendingOrder()
    {
        // 1 + 2x + 3x² at x = 2
        Assert.Equal(17, TordalioMath.Polynomial([1, 2, 3], 2));
    }
}
