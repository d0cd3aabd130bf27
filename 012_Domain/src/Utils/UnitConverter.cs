using Domain.Models;

namespace Domain.Utils;

/// <summary>
/// Conversions between the SI units the calculation works in (K, Pa, W, kg/s, m³/s) and the units
/// shown to the user.
/// </summary>
public static class UnitConverter
{
    private const double ZeroCelsiusInKelvin = 273.15;
    private const double PascalPerBar = 100_000d;
    private const double PascalPerPsi = 6894.757293168;
    private const double AtmosphericPressureInPascal = 101_325d;
    private const double KilogramPerPound = 0.45359237;
    private const double CubicFootPerCubicMeter = 35.314666721489;
    private const double AmericanGallonPerCubicMeter = 264.17205235815;
    private const double BtuPerHourPerWatt = 3.412141633128;

    public static double CelsiusToKelvin(this double celsius) => celsius + ZeroCelsiusInKelvin;

    public static double KelvinToCelsius(this double kelvin) => kelvin - ZeroCelsiusInKelvin;

    public static double CelsiusToFahrenheit(this double celsius) => celsius * 9d / 5d + 32d;

    public static double FahrenheitToCelsius(this double fahrenheit) => (fahrenheit - 32d) * 5d / 9d;

    public static double KelvinToFahrenheit(this double kelvin) => CelsiusToFahrenheit(KelvinToCelsius(kelvin));

    public static double FahrenheitToKelvin(this double fahrenheit) => CelsiusToKelvin(FahrenheitToCelsius(fahrenheit));

    /// <summary>
    /// A temperature difference (e.g. superheat) in K as °F difference: no offset, factor 9/5.
    /// </summary>
    public static double KelvinToFahrenheitDifference(this double kelvinDifference) => kelvinDifference * 9d / 5d;

    /// <summary>
    /// A temperature difference in °F as K difference: no offset, factor 5/9.
    /// </summary>
    public static double FahrenheitToKelvinDifference(this double fahrenheitDifference) => fahrenheitDifference * 5d / 9d;

    public static double BarToPascal(this double bar) => bar * PascalPerBar;

    public static double PascalToBar(this double pascal) => pascal / PascalPerBar;

    /// <summary>
    /// Absolute pressure in Pa as gauge pressure in psi (psig), relative to the standard atmosphere.
    /// </summary>
    public static double PascalToPsig(this double pascal) => (pascal - AtmosphericPressureInPascal) / PascalPerPsi;

    public static double WattToKiloWatt(this double watt) => watt / 1000d;

    public static double KiloWattToWatt(this double kiloWatt) => kiloWatt * 1000d;

    public static double WattTokBtuPerHour(this double watt) => watt * BtuPerHourPerWatt / 1000d;

    public static double KgPerSecondToKgPerHour(this double kgPerSecond) => kgPerSecond * 3600d;

    public static double KgPerHourToKgPerSecond(this double kgPerHour) => kgPerHour / 3600d;

    public static double KgPerSecondToPoundPerHour(this double kgPerSecond) => kgPerSecond * 3600d / KilogramPerPound;

    public static double CubicMeterPerSecondToCubicMeterPerHour(this double cubicMeterPerSecond) => cubicMeterPerSecond * 3600d;

    public static double CubicMeterPerSecondToCubicFootPerHour(this double cubicMeterPerSecond) =>
        cubicMeterPerSecond * 3600d * CubicFootPerCubicMeter;

    public static double CubicMeterPerHourToAmericanGallonPerMinute(this double cubicMeterPerHour) =>
        cubicMeterPerHour * AmericanGallonPerCubicMeter / 60d;

    /// <summary>
    /// The grid frequency in Hz.
    /// </summary>
    public static int HzToInt(this GridFrequency gridFrequency) => (int)gridFrequency;

    /// <summary>
    /// The temperature unit the user reads in: °C for SI, °F for the imperial (US) system.
    /// </summary>
    public static TemperatureUnit GetTemperatureUnit(UnitSystem unitSystem) => unitSystem switch
    {
        UnitSystem.SI => TemperatureUnit.Celsius,
        UnitSystem.IP => TemperatureUnit.Fahrenheit,
        _ => throw new ArgumentOutOfRangeException(nameof(unitSystem))
    };

    /// <summary>
    /// A temperature in K with the unit of the user's unit system and its value in that unit.
    /// </summary>
    public static (TemperatureUnit Unit, double Value) GetUnitAndConvertedTemperatureForUnitSystem(double kelvin, UnitSystem unitSystem)
    {
        var unit = GetTemperatureUnit(unitSystem);
        return unit == TemperatureUnit.Fahrenheit
            ? (unit, KelvinToFahrenheit(kelvin))
            : (unit, KelvinToCelsius(kelvin));
    }

    /// <summary>
    /// A temperature given in °C, e.g. <c>110.Celsius().ToKelvin()</c>.
    /// </summary>
    public static CelsiusTemperature Celsius(this int celsius) => new(celsius);

    /// <inheritdoc cref="Celsius(int)"/>
    public static CelsiusTemperature Celsius(this double celsius) => new(celsius);
}

/// <summary>
/// A temperature value in °C.
/// </summary>
public readonly record struct CelsiusTemperature(double Value)
{
    public double ToKelvin() => UnitConverter.CelsiusToKelvin(Value);
}
