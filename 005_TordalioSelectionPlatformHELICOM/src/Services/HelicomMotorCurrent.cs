using Domain.Models;

namespace Tordalio.Selection.Platform.HELICOM.Services;

/// <summary>
/// Computes the HELICOM motor current directly from a set of per-rating coefficient
/// arrays. This is an empirical fit of motor current as a function of power and speed.
///
/// <para>Evaluated as:</para>
/// <code>I = (Cr1 + Cr2 / n + Cr3 / n²) · (P / 100)^(Cd1 + Cd2 / n + Cd3 / n²) + Cd4</code>
/// <para>where <c>n</c> is mechanical speed in thousands of rpm, <c>P</c> is power in kW,
/// <c>I</c> is current in amps, and <c>(Cr1..Cr3, Cd1..Cd4)</c> are the
/// per-rating coefficients.</para>
/// </summary>
/// <remarks>
/// Coefficients are empirical fits valid only for ratings listed in <see cref="MotorCoefficients"/>.
/// If a rating is unknown, returns <see cref="CurrentLookupResult.UnknownMotorRating"/>.
/// </remarks>
public static class HelicomMotorCurrent
{
    /// <summary>
    /// Only Success means the out current holds a computed value.
    /// </summary>
    public enum CurrentLookupResult
    {
        Success,
        UnknownMotorRating,
        NonPositiveSpeed
    }

    /// <summary>
    /// Per-rating coefficients indexed by orders: <c>Cr1, Cr2, Cr3, Cd1, Cd2, Cd3, Cd4</c>.
    /// </summary>
    private static readonly IReadOnlyDictionary<int, double[]> MotorCoefficients = new Dictionary<int, double[]>
    {
        [290] = new double[] { -20.7211715,   513.788137,    255.17774,     1.30576177,    0.134790327,  -0.146974149,   111.597943 },
        [325] = new double[] {   58.9712146,   96.88848661,  644.89292382,  0.82231613,     2.56811031,   -2.6890218,     111.5930078 },
        [375] = new double[] {   57.27552099,  79.72955529,  671.44906066,  0.76016158,     3.04151569,   -3.18607458,    118.75416442 },
        [425] = new double[] {  -17.6787313,   489.365711,    215.281043,    1.27564311,    0.13947763,   -0.174635444,   136.471224 },
        [450] = new double[] {  -25.64985217,  554.93799227,  67.28853482,   1.39170364,   -0.72357628,    0.60653212,    143.58675077 },
        [500] = new double[] {   -5.98893825,  431.774172,    298.798351,    1.24504455,    0.109108868, -0.00276831995,   143.7 },
        [550] = new double[] {  -10.1667438,   465.549499,    195.123299,    1.19312952,    0.233721591,  -0.163412327,   170.979758 },
    };

    /// <summary>The motor speed ceiling.</summary>
    private const double MaxSpeedRpm = 4800.0;

    /// <summary>The reference voltage reached at the motor speed ceiling.</summary>
    private const double DefaultMaxVoltage = 380.0;

    /// <summary>
    /// Computes the motor current (amps) using the per-rating coefficients.
    /// Formula:
    /// <code>I = (Cr1 + Cr2 / (speed / 1000) + Cr3 / (speed / 1000)²) · (powerKw / 100) ^ (Cd1 + Cd2 / (speed / 1000) + Cd3 / (speed / 1000)²) + Cd4</code>
    ///
    /// Note the powerKw / 100 expects kilowatts, so pass <c>powerW / 1000.0</c>.
    /// </summary>
    /// <param name="powerKw">Power in kilowatts.</param>
    /// <param name="speedRpm">Mechanical speed in rpm.</param>
    /// <param name="motorRating">Motor rating key (290, 325, 375, 425, 450, 500, or 550).</param>
    /// <param name="current">Resulting motor current in amps.</param>
    public static CurrentLookupResult TryGetCurrent(double powerKw, double speedRpm, int motorRating, out double current)
    {
        // Set before any early return, so every non-Success result leaves current at 0.
        current = 0;
        // The rating is checked first, so an unknown rating at zero speed reports
        // UnknownMotorRating.
        if (!MotorCoefficients.TryGetValue(motorRating, out var coeff))
        {
            return CurrentLookupResult.UnknownMotorRating;
        }

        // Guards the divisions by speedKrpm and also rejects negative speeds.
        if (speedRpm <= 0)
        {
            return CurrentLookupResult.NonPositiveSpeed;
        }

        // Example: 50 kW at 3000 rpm gives powerRatio 0.5 and speedKrpm 3, so the 1/n terms divide
        // by 3 and the 1/n² terms by 9.
        var powerRatio = powerKw / 100.0;
        var speedKrpm = speedRpm / 1000.0;

        // Math.Pow returns NaN for a negative powerRatio with a non-integer exponent. Zero power
        // with a negative exponent gives infinity. Both still report Success.
        current = (coeff[0] + coeff[1] / speedKrpm + coeff[2] / (speedKrpm * speedKrpm))
                  * Math.Pow(powerRatio, coeff[3] + coeff[4] / speedKrpm + coeff[5] / (speedKrpm * speedKrpm))
                  + coeff[6];

        return CurrentLookupResult.Success;
    }

    /// <summary>
    /// Approximate voltage applied to the motor as a function of its speed.
    /// Voltage scales linearly with mechanical speed, reaching 380 V at 4800 rpm,
    /// and is capped at <paramref name="maxVoltage"/>.
    /// </summary>
    /// <param name="speedRpm">Mechanical speed in rpm.</param>
    /// <param name="maxVoltage">The voltage cap. Default 380 V.</param>
    public static double GetVoltageAppliedToMotor(double speedRpm, double maxVoltage = DefaultMaxVoltage)
        => Math.Min(maxVoltage, DefaultMaxVoltage * speedRpm / MaxSpeedRpm);

    /// <summary>
    /// Computes the motor power factor (cosφ) at a given mechanical speed using
    /// P = √3 · V · I · cos φ. Inverting for cos φ:
    /// <code>cos φ = P / (√3 · V · I)</code>
    /// </summary>
    /// <param name="powerW">Power in watts.</param>
    /// <param name="current">Motor current in amps.</param>
    /// <param name="speedRpm">Mechanical speed in rpm (used to derive the applied voltage).</param>
    /// <param name="maxVoltage">The voltage cap. Default 380 V.</param>
    public static double GetCosPhi(double powerW, double current, double speedRpm, double maxVoltage = DefaultMaxVoltage)
    {
        // Example: 2400 rpm gives 380 · 2400 / 4800 = 190 V. A maxVoltage above 380 lets the
        // voltage keep rising past 4800 rpm.
        var voltage = GetVoltageAppliedToMotor(speedRpm, maxVoltage);
        // Zero speed gives zero voltage, so cos φ is reported as 0.
        if (current == 0 || voltage == 0) return 0; // division-by-zero guard
        // This takes watts, while TryGetCurrent takes kW. Example: 100000 W at 380 V and 180 A
        // gives 100000 / (180 · 380 · 1.732) ≈ 0.844. The result is not clamped to 1.
        return powerW / (current * voltage * Math.Sqrt(3));
    }

    /// <summary>
    /// Nominal motor voltage range text for a given grid frequency.
    /// </summary>
    public static string GetVoltageRangeText(GridFrequency gridFrequency) => gridFrequency switch
    {
        GridFrequency.Hz50 => "380-415",
        GridFrequency.Hz60 => "440-480",
        _ => string.Empty,
    };
}
