/*
 * Replaces the base calculation for transcritical compressors. Mass flow and power come from
 * ten-coefficient polynomials in evaporating temperature and high pressure, not from lambda and
 * specific power. Both results are then multiplied by inverter and capacity regulation factors,
 * which are built from the fixed coefficient arrays of this class. Next, both are corrected to
 * 1750 rpm on 60 Hz grids. Finally, the mass flow is converted from a reference suction state at
 * 10 K superheat to the actual inlet volume before the outlet, current and cos phi are set. The
 * static helpers are internal and need no instance state.
 */
using Tordalio.FluidData.RefrigerantPoint;
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.FrequencyInverters;
using Tordalio.Selection.Platform.Utils;
using Domain.Exceptions;
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Domain.Results;
using Domain.Utils;

namespace Tordalio.Selection.Platform.VELVORA.Compressor;

/// <summary>
/// Calculator implementation for VELVORA transcritical compressors.
/// </summary>
public class VELVORATranscriticalCompressor : VELVORACompressor
{
    /// <summary>
    /// Superheat, in K, of the suction state at which the mass flow polynomials hold. Run adds it
    /// to the evaporating temperature to build the reference point.
    /// </summary>
    internal const double PolynomialFitReferenceSuperheatR744 = 10d;
    /// <summary>
    /// Reference speed of the polynomial fits. The rpm correction in Run and the internal inverter
    /// speed ratio both divide by it.
    /// </summary>
    internal const double PolynomialFitReferenceRpm = 1450d;

    // determined by polynomial fits; unit: [-]
    internal static readonly double[] MassFlowInternalFiCoefficients =
    [
        6.5297635077088E-03,
        3.15844517050819E-03,
        8.32153372912154E-01,
        -1.09805239865083E-01,
        1.19624626983664E-02,
        1.91044450882670E-01,
        1.32577300615898E+01,
        -5.03703980697642E-03,
        3.61752233963854E-05,
        -1.67379399434074E-02,
        -4.51993004085577E-05,
        8.15895242090584E-01,
        8.51928672305175E-02,
        1.32601173948146E+01
    ];

    // determined by polynomial fits; unit: [-]
    internal static readonly double[] PowerInternalFiCoefficients =
    [
        2.36339061421648E-04,
        6.93721568836499E-03,
        9.41229610901525E-01,
        -1.74832572611471E-01,
        1.53705861261735E-02,
        1.13200144449377E+00,
        1.30523011500638E+01,
        -1.13290283628245E-02,
        -9.92408327726224E-05,
        -2.31174337095519E-02,
        2.01686846148235E-04,
        6.99553116391870E-01,
        -1.35171482525750E-01,
        1.32568013340640E+01
    ];

    // determined by polynomial fits; unit: [-]
    internal static readonly double[] MassFlowExternalFiCoefficients =
    [
        6.3282036E-01,
        1.519055E-02,
        -2.17230E-04,
        1.20E-06,
    ];

    // determined by polynomial fits; unit: [-]
    internal static readonly double[] PowerExternalFiCoefficients =
    [
        1.137E-02,
        2.201E-04,
        -2.117E-02,
        4.1326E-01,
    ];

    // determined by polynomial fits; unit: [-]
    internal static readonly double[] CrFactor33 =
    [
        1.3278841106E+00,
        -2.6845704159E-03,
        -1.3766806349E-03,
        7.9266165609E-05,
        2.7693025878E-05,
        -2.9428897945E-06,
        4.1451881667E-07,
        -1.4475261066E-07,
        -1.0281055577E-07,
        2.4214725479E-08
    ];

    // determined by polynomial fits; unit: [-]
    internal static readonly double[] CrFactor50 =
    [
        1.3532127654E+00,
        -7.8200165649E-05,
        -5.9942513427E-03,
        8.2859555281E-05,
        4.8011223011E-06,
        2.9027051328E-05,
        -1.9349917333E-06,
        -1.9109409778E-07,
        -1.8008889059E-08,
        -3.5135924013E-08
    ];

    // determined by polynomial fits; unit: [-]
    internal static readonly double[] CrFactor66 =
    [
        1.1136879777E+00,
        -6.5784595677E-04,
        -2.0265489271E-04,
        5.9076549549E-05,
        6.7423725499E-06,
        -1.3750210820E-05,
        -2.4101563333E-07,
        -1.0536511622E-07,
        -3.9288598992E-08,
        7.1859296200E-08
    ];

    /// <summary>
    /// Used only to build the reference suction point in Run.
    /// </summary>
    private IFluidData fluidData;

    public VELVORATranscriticalCompressor(ProductRefrigerant productRefrigerant, IFluidData fluidData,
        IRefrigerantPoint inlet, IRefrigerantPoint outlet) : base(productRefrigerant, inlet, outlet)
    {
        this.fluidData = fluidData;
    }

    #region ICompressor implementation

    public override Task<Result> Run(CompressorSystemInput input)
    {
        // Unlike the base class, missing data throws InvalidOperationException. Both transcritical
        // coefficient sets are also required.
        Coefficients coefficients = this.ProductRefrigerant.Coefficients
            ?? throw new InvalidOperationException("Coefficients missing");

        double[] powerCoefficient = (coefficients.TranscriticalPowerCoefficient
            ?? throw new InvalidOperationException("TranscriticalPowerCoefficient missing")).AsArray();

        double[] massFlowCoefficient = (coefficients.TranscriticalMassFlowCoefficient
            ?? throw new InvalidOperationException("TranscriticalMassFlowCoefficient missing")).AsArray();

        // The pressures come from the system conditions, not from the refrigerant points as in the
        // base Run.
        double evaporatingTemperature = input.SystemConditions.EvaporatingTemperature;
        double highPressure = input.SystemConditions.HighPressure;
        double lowPressure = input.SystemConditions.LowPressure;
        // Capacity regulation is an integer here, so 33 and 66 fall into the half-open ranges of
        // the CR factor switches.
        int capacityRegulation = input.CompressorData.CapacityRegulation;

        FrequencyInverterType inverterType = input.FrequencyInverter.Type;
        // Without an inverter, the grid frequency enum is cast directly to the frequency value.
        double frequency = inverterType == FrequencyInverterType.WITHOUT
            ? (int)input.ElectricGrid.Frequency
            : input.FrequencyInverter.Frequency;

        GridFrequency gridFrequency = input.ElectricGrid.Frequency;
        // The factor is 1750/1450 ≈ 1.207 on a 60 Hz grid and 1 otherwise. An internal inverter
        // already gives the speed from its own frequency, so it takes 1.
        double rpmCorrectionFactor = (gridFrequency == GridFrequency.Hz60 && inverterType != FrequencyInverterType.INTERNAL ? 1750d : PolynomialFitReferenceRpm)
            / PolynomialFitReferenceRpm;

        Frequency = input.FrequencyInverter.Frequency;

        // Only reported as output; the mass flow below does not use it.
        GeometricDisplacement = GetIdealVolumeFlow(frequency, inverterType);

        // Returns kg/s. Power below is in kW until it is converted after the rpm correction.
        double massFlow = CalculateMassFlow(massFlowCoefficient, evaporatingTemperature, highPressure,
            lowPressure, frequency, capacityRegulation, inverterType);

        double powerConsumptionKiloWatt = CalculatePowerConsumption(powerCoefficient, evaporatingTemperature,
            highPressure, lowPressure, frequency, capacityRegulation, inverterType);

        // external frequency inverter: mass flow scaled with the frequency ratio
        if (inverterType == FrequencyInverterType.EXTERNAL)
        {
            // This comes on top of the external inverter factor in CalculateMassFlow. For example,
            // 40 Hz on a 50 Hz grid multiplies by 0.8 here. Power gets no such scaling.
            massFlow *= frequency / (int)gridFrequency;
        }

        // The polynomials were determined at 1450 rpm; 60 Hz grids are corrected to 1750 rpm unless
        // an internal inverter sets the speed.
        massFlow *= rpmCorrectionFactor;
        // Power is scaled by the same rpm factor as the mass flow before it is turned into watts.
        PowerConsumption = UnitConverter.KiloWattToWatt(powerConsumptionKiloWatt * rpmCorrectionFactor);

        if (PowerConsumption <= 0)
        {
            // Zero or negative power ends the run before the outlet or the mass flows change.
            return Task.FromResult<Result>(Result.Failure(new NoCalculationPossibleError()));
        }

        // reference point: 10 K superheat at the evaporation pressure
        double referenceTemperature = evaporatingTemperature + PolynomialFitReferenceSuperheatR744;
        double referencePressure = lowPressure;

        // A separate point on the vapor functions of fluidData; the inlet and outlet points are
        // not touched here.
        RefrigerantPoint referencePoint = new(new VaporFluidFunctions(this.fluidData));
        referencePoint.UpdateByTemperatureAndPressure(referenceTemperature, referencePressure);

        // mass flow converted from the reference point to the actual inlet volume
        massFlow = massFlow * referencePoint.Volume / Inlet.Volume;

        // outlet enthalpy
        double outletEnthalpy = Inlet.Enthalpy + PowerConsumption / massFlow;

        // As in the base class, the whole power is added to the refrigerant as enthalpy at the
        // high pressure.
        Outlet.UpdateByPressureAndEnthalpy(highPressure, outletEnthalpy);

        // The current uses the final power in watts. Unlike the base Run, no maximum current check
        // follows.
        Domain.Results.Result<double> currentConsumptionResult = FrequencyInverter.GetCurrentConsumption(input.Refrigerant.Code,
            input.FrequencyInverter, input.CompressorData, Product.ProductName, PowerConsumption,
            coefficients.CurrentCoefficient, coefficients.AsyncMotorWithInverter, input.ElectricGrid);

        if (currentConsumptionResult.IsFailure)
        {
            // At this point the outlet is already updated, but the inlet and outlet mass flows
            // still hold their old values.
            return Task.FromResult<Result>(Result.Failure(currentConsumptionResult.Error));
        }

        CurrentConsumption = currentConsumptionResult.Value;
        CosPhi = FrequencyInverter.GetCosPhi(inverterType, input.ElectricGrid, CurrentConsumption, PowerConsumption);
        IsCapacityRegulationLow = CRUtils.IsCapacityRegulationLow(Product.NumberOfCylinders, input.Settings.UserMode,
            Product.Series, capacityRegulation);

        Inlet.MassFlow = massFlow;
        Outlet.MassFlow = massFlow;

        return Task.FromResult<Result>(Result.Success());
    }

    #endregion

    /// <summary>
    /// Converts the inputs to °C and bar, evaluates the polynomial in kW, and applies the inverter
    /// factor. The capacity factor applies only below 100 %.
    /// </summary>
    internal static double CalculatePowerConsumption(double[] powerCoefficient, double evaporatingTemperature,
        double highPressure, double lowPressure, double frequency, double capacityRegulation,
        FrequencyInverterType frequencyInverterType)
    {
        // The polynomials read degrees C and bar-abs directly.
        double evaporatingTemperatureCelsius = UnitConverter.KelvinToCelsius(evaporatingTemperature);
        double highPressureBar = UnitConverter.PascalToBar(highPressure);
        double lowPressureBar = UnitConverter.PascalToBar(lowPressure);

        double powerKiloWatt = EvaluateTranscriticalPolynomial(powerCoefficient,
            evaporatingTemperatureCelsius, highPressureBar);

        // frequency inverter factor
        powerKiloWatt *= GetPowerFiFactor(frequencyInverterType, frequency, highPressureBar, lowPressureBar,
            evaporatingTemperatureCelsius);

        // capacity regulation factor (only with capacity regulation less than 100%)
        if (capacityRegulation < 100d)
        {
            // At 50 % the power is the CrFactor50 polynomial value times 0.5. A value such as 75
            // has no polynomial, so its factor is 1.0 and the power scales by 0.75 alone.
            double crFactor = GetPowerCrFactor(evaporatingTemperatureCelsius, highPressureBar, capacityRegulation);
            powerKiloWatt *= crFactor * capacityRegulation / 100;
        }

        return powerKiloWatt;
    }

    /// <summary>
    /// Same input conversion as the power calculation. The polynomial gives kg/h, which is
    /// converted to kg/s on return.
    /// </summary>
    internal static double CalculateMassFlow(double[] massFlowCoefficient, double evaporatingTemperature,
        double highPressure, double lowPressure, double frequency, double capacityRegulation,
        FrequencyInverterType frequencyInverterType)
    {
        // The polynomials read degrees C and bar-abs directly.
        double evaporatingTemperatureCelsius = UnitConverter.KelvinToCelsius(evaporatingTemperature);
        double highPressureBar = UnitConverter.PascalToBar(highPressure);
        double lowPressureBar = UnitConverter.PascalToBar(lowPressure);

        double massFlowKgPerHour = EvaluateTranscriticalPolynomial(massFlowCoefficient,
            evaporatingTemperatureCelsius, highPressureBar);

        // frequency inverter factor
        massFlowKgPerHour *= GetMassFlowFiFactor(frequencyInverterType, frequency, highPressureBar, lowPressureBar,
            evaporatingTemperatureCelsius);

        // capacity regulation factor (only with variable capacity regulation less than 100%)
        if (capacityRegulation < 100d)
        {
            // Only 33.x, 50 and 66.x change the mass flow; other values below 100 give a factor of
            // 1.0.
            massFlowKgPerHour *= GetMassFlowCrFactor(capacityRegulation);
        }

        return UnitConverter.KgPerHourToKgPerSecond(massFlowKgPerHour);
    }

    /// <summary>
    /// Common internal frequency inverter factor evaluation.
    /// </summary>
    internal static double EvaluateInternalFiPolynomial(double[] coefficients, double frequency,
        double highPressure, double lowPressure, double t0Celsius)
    {
        // x1 is the pressure ratio. The result is the sum of one part in the pressure ratio and
        // one in t0, which uses coefficients 0–6 and 7–13 respectively.
        double x1 = highPressure / lowPressure;
        double x12 = frequency * frequency;

        // Each part has the form f·(a + b·y) + (c + d·y)·(1 + (e·f² + g·f + h)/100), where y is
        // the pressure ratio or t0.
        double factor1 = frequency * (coefficients[0] + x1 * coefficients[1]) +
            (coefficients[2] + x1 * coefficients[3]) * (1 + (coefficients[4] * x12 +
                coefficients[5] * frequency + coefficients[6]) / 100);

        double factor2 = frequency * (coefficients[7] + t0Celsius * coefficients[8]) +
            (coefficients[9] + t0Celsius * coefficients[10]) * (1 + (coefficients[11] * x12 +
                coefficients[12] * frequency + coefficients[13]) / 100);

        return factor1 + factor2;
    }

    /// <summary>
    /// Mass flow characteristic for the compressor frequency of an external frequency inverter.
    /// </summary>
    internal static double EvaluateMassFlowExternalFi(double frequency)
    {
        double[] coefficients = MassFlowExternalFiCoefficients;
        // A cubic in frequency in Horner form, with coefficients in ascending powers.
        return coefficients[0] + frequency * (coefficients[1] + frequency * (coefficients[2] + frequency * coefficients[3]));
    }
    internal static double EvaluatePowerExternalFi(double frequency, double highPressure, double lowPressure)
    {
        double[] coefficients = PowerExternalFiCoefficients;
        double x1 = highPressure / lowPressure;
        // A term linear in frequency, adjusted by the pressure ratio, multiplied by a fixed
        // quadratic in frequency.
        double factor = frequency * (coefficients[0] + x1 * coefficients[1]) + (x1 * coefficients[2] + coefficients[3]);
        return factor * (0.486192 + frequency * (0.014252333 - 5.831861E-05 * frequency));
    }

    internal static double GetMassFlowFiFactor(FrequencyInverterType frequencyInverterType, double frequency,
        double highPressure, double lowPressure, double t0Celsius)
    {
        // The internal inverter speed ratio (30·f − 50)/1450 is exactly 1 at 50 Hz and about 1.414
        // at 70 Hz. It multiplies the internal polynomial.
        return frequencyInverterType switch
        {
            FrequencyInverterType.INTERNAL => (30d * frequency - 50d) / PolynomialFitReferenceRpm *
                EvaluateInternalFiPolynomial(MassFlowInternalFiCoefficients, frequency, highPressure, lowPressure, t0Celsius),
            FrequencyInverterType.EXTERNAL => EvaluateMassFlowExternalFi(frequency),
            _ => 1.0,
        };
    }

    internal static double GetPowerFiFactor(FrequencyInverterType frequencyInverterType, double frequency,
        double highPressure, double lowPressure, double t0Celsius)
    {
        // Uses the same speed ratio times the quotient of the internal polynomial with the mass
        // flow coefficients over the one with the power coefficients. An external inverter uses
        // its own power curve, and no inverter gives 1.
        return frequencyInverterType switch
        {
            FrequencyInverterType.INTERNAL => (30d * frequency - 50d) / PolynomialFitReferenceRpm *
                EvaluateInternalFiPolynomial(MassFlowInternalFiCoefficients, frequency, highPressure, lowPressure, t0Celsius) /
                EvaluateInternalFiPolynomial(PowerInternalFiCoefficients, frequency, highPressure, lowPressure, t0Celsius),
            FrequencyInverterType.EXTERNAL => EvaluatePowerExternalFi(frequency, highPressure, lowPressure),
            _ => 1.0,
        };
    }

    internal static double EvaluateTranscriticalPolynomial(double[] coefficients, double t0Celsius, double highPressureBar)
    {
        // Expanded, the coefficients multiply 1, t, p, t², t·p, p², t³, t²·p, t·p² and p³ in index
        // order 0–9, where t is t0 in °C and p is the high pressure in bar.
        return coefficients[0] + t0Celsius * (coefficients[1] + highPressureBar * coefficients[4] + t0Celsius *
                (coefficients[3] + highPressureBar * coefficients[7] + t0Celsius * coefficients[6])) +
            highPressureBar * (coefficients[2] + highPressureBar * (coefficients[5] + t0Celsius * coefficients[8] +
                highPressureBar * coefficients[9]));
    }

    internal static double GetMassFlowCrFactor(double capacityRegulation)
    {
        // 33 to below 34 maps to 0.32, exactly 50 to 0.49, and 66 to below 67 to 0.666. Every
        // other value gives 1.0.
        return capacityRegulation switch
        {
            >= 33d and < 34d => 0.32,
            50 => 0.49,
            >= 66d and < 67d => 0.666,
            _ => 1.0,
        };
    }

    internal static double GetPowerCrFactor(double t0Celsius, double highPressureBar, double capacityRegulation)
    {
        // Uses the same steps as the mass flow factor, but each step evaluates its own
        // ten-coefficient polynomial at the operating point.
        return capacityRegulation switch
        {
            >= 33d and < 34d => EvaluateTranscriticalPolynomial(CrFactor33, t0Celsius, highPressureBar),
            50 => EvaluateTranscriticalPolynomial(CrFactor50, t0Celsius, highPressureBar),
            >= 66d and < 67d => EvaluateTranscriticalPolynomial(CrFactor66, t0Celsius, highPressureBar),
            _ => 1.0,
        };
    }
}
