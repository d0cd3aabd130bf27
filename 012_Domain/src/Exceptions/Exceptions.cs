/*
 * Defines the domain's error hierarchy: almost every class derives from ErrorCodeException and
 * fixes a numeric code, and callers identify an error by its type and that code. Temperature
 * errors pass a suggested value in Kelvin to TemperatureException, which converts it to the
 * requested unit, rounds it to one decimal and formats it with a comma as the message.
 * Transcritical errors build their message through TranscriticalErrorFormatting, which uses °C and
 * bara for SI and °F and psia otherwise. Several codes are shared by more than one class, so a
 * handler that reads only ErrorCode cannot tell those classes apart.
 */
using System;
using System.Globalization;

using Domain.Exceptions;
using Domain.Models;
using Domain.Utils;

namespace Domain.Exceptions
{

#region Base errors

/// <summary>
/// Root of the coded errors: keeps an integer code next to the standard Exception message and inner
/// exception. ErrorCode has a public setter, so a handler can change the code after construction,
/// and ErrorMessage is only an alias of Message.
/// </summary>
public abstract class ErrorCodeException : Exception
{
    /// <summary>
    /// The message defaults to empty, so most subclasses carry no text and are identified by type
    /// and code alone; only the temperature, pressure and caller-message subclasses put anything in
    /// Message.
    /// </summary>
    protected ErrorCodeException(int errorCode, string message = "", Exception? innerException = null)
        : base(message, innerException)
    {
        ErrorCode = errorCode;
    }

    public int ErrorCode { get; set; }

    public string ErrorMessage => Message;
}

/// <summary>
/// The category bases here and below add no state; they only group errors by kind and pass the
/// code, plus a message where they accept one, on to ErrorCodeException.
/// </summary>
public abstract class ElectricSupplyError : ErrorCodeException
{
    protected ElectricSupplyError(int errorCode) : base(errorCode)
    {
    }
}

public abstract class SubcoolingError : ErrorCodeException
{
    protected SubcoolingError(int errorCode, string message = "") : base(errorCode, message)
    {
    }
}

public abstract class SuperheatError : ErrorCodeException
{
    protected SuperheatError(int errorCode, string message = "") : base(errorCode, message)
    {
    }
}

public abstract class OperatingModeError : ErrorCodeException
{
    protected OperatingModeError(int errorCode) : base(errorCode)
    {
    }
}

public abstract class CapacityRegulationError : ErrorCodeException
{
    protected CapacityRegulationError(int errorCode, string message = "") : base(errorCode, message)
    {
    }
}

public abstract class FrequencyInverterError : ErrorCodeException
{
    protected FrequencyInverterError(int errorCode, string message = "") : base(errorCode, message)
    {
    }
}

public abstract class CompressorError : ErrorCodeException
{
    protected CompressorError(int errorCode) : base(errorCode)
    {
    }
}

/// <summary>
/// Errors whose message is a suggested temperature, given in Kelvin and shown in the caller's unit.
/// The text is built by FormatError before the base constructor runs, so it is fixed for the
/// exception's lifetime.
/// </summary>
public abstract class TemperatureException : ErrorCodeException
{
    /// <summary>
    /// difference marks the value as a temperature interval rather than an absolute temperature; it
    /// changes the Celsius and Fahrenheit conversions but not Kelvin. rounding defaults to ToEven
    /// and only decides the first decimal of the message.
    /// </summary>
    protected TemperatureException(
        int errorCode,
        double suggestedTemperature,
        TemperatureUnit temperatureUnit,
        MidpointRounding rounding = MidpointRounding.ToEven,
        bool difference = false)
        : base(errorCode, FormatError(suggestedTemperature, temperatureUnit, difference, rounding))
    {
    }

    private static string FormatError(double temperature, TemperatureUnit temperatureUnit, bool difference, MidpointRounding rounding)
    {
        // Kelvin is returned as given whatever difference says. A Celsius interval is also
        // returned unchanged, since Kelvin and Celsius steps are the same size, while an absolute
        // Celsius value goes through KelvinToCelsius; Fahrenheit has a separate interval
        // conversion. A value outside the three enum members throws ArgumentOutOfRangeException,
        // which then escapes from the exception's own constructor.
        var (value, unitSymbol) = temperatureUnit switch
        {
            TemperatureUnit.Kelvin => (temperature, "K"),
            TemperatureUnit.Celsius when difference => (temperature, "°C"),
            TemperatureUnit.Celsius => (UnitConverter.KelvinToCelsius(temperature), "°C"),
            TemperatureUnit.Fahrenheit when difference => (UnitConverter.KelvinToFahrenheitDifference(temperature), "°F"),
            TemperatureUnit.Fahrenheit => (UnitConverter.KelvinToFahrenheit(temperature), "°F"),
            _ => throw new ArgumentOutOfRangeException(nameof(temperatureUnit))
        };

        // Directed modes round to one decimal in a fixed direction: in Kelvin, 271.04 becomes
        // 271.1 under ToPositiveInfinity and 320.06 becomes 320.0 under ToNegativeInfinity, while
        // ToEven turns 5.25 into 5.2.
        var rounded = Math.Round(value, 1, rounding);
        // The separator is fixed to a comma instead of following the current culture, and the
        // "0.0" pattern always prints one decimal, so 5 in Kelvin becomes "5,0 K".
        var numberFormat = new NumberFormatInfo { NumberDecimalSeparator = "," };
        return rounded.ToString("0.0", numberFormat) + " " + unitSymbol;
    }
}

/// <summary>
/// Base for operating-point limit errors: the message shows the suggested temperature as an
/// absolute value, since difference is always passed as false, while the deviation is only stored
/// and never formatted.
/// </summary>
public abstract class OperatingPointOutsideOfLimitError : TemperatureException
{
    private readonly double temperatureDeviation;

    protected OperatingPointOutsideOfLimitError(
        int errorCode,
        double suggestedTemperature,
        double temperatureDeviation,
        TemperatureUnit temperatureUnit,
        MidpointRounding rounding)
        : base(errorCode, suggestedTemperature, temperatureUnit, rounding, false)
    {
        this.temperatureDeviation = temperatureDeviation;
    }

    /// <summary>
    /// Returns the deviation exactly as the caller passed it, with no unit conversion or rounding.
    /// </summary>
    public double TemperatureDeviation => temperatureDeviation;
}

#endregion

#region General errors

/// <summary>
/// Unlike the other general errors, the caller supplies the code here.
/// </summary>
public sealed class MotorTechDataError(int errorCode) : ErrorCodeException(errorCode);

public sealed class NoCalculationPossibleError() : ErrorCodeException(-7);

/// <summary>
/// ComputedValue defaults to 0 and is kept only as a property; it does not appear in the message,
/// which stays empty.
/// </summary>
public sealed class IterationRangeExceededError(double computedValue = 0d) : ErrorCodeException(-8)
{
    public double ComputedValue { get; } = computedValue;
}

/// <summary>
/// The caller's message is passed through unchanged under code -9; by default it is empty.
/// </summary>
public sealed class UnhandledError(string message = "") : ErrorCodeException(-9, message);

public sealed class InvalidRefrigerantError() : ErrorCodeException(-12);

public sealed class CapacitySpecNoCompressorFoundError() : ErrorCodeException(-48);

/// <summary>
/// Keeps the failure that stopped the calculation as InnerException, which may be null; the message
/// itself stays empty.
/// </summary>
public sealed class EcoCalculationFailedError(Exception? innerException = null) : ErrorCodeException(-58, "", innerException);

/// <summary>
/// Derives from Exception directly, not from ErrorCodeException, so it has no ErrorCode and is not
/// caught by handlers that catch ErrorCodeException.
/// </summary>
public class InvalidLambdaFunctionIdException(int functionId) : Exception($"Invalid lambda function id {functionId}.")
{
    public int FunctionId { get; } = functionId;
}

#endregion

#region Capacity regulation errors

/// <summary>
/// Code -59 is shared by this class and the next two, so only the type distinguishes them.
/// </summary>
public sealed class CrModeNotAvailableError() : CapacityRegulationError(-59, "");

public sealed class MaxCrValueExceededError() : CapacityRegulationError(-59, "");

public sealed class InvalidCrValueError() : CapacityRegulationError(-59, "");

/// <summary>
/// Code -203 is also used by CrNotAvailableForCompressorRefrigerantError and
/// FiNotAvailableForOperatingModeError.
/// </summary>
public sealed class CrNotAvaiableForOperatingModeError() : CapacityRegulationError(-203, "");

public sealed class CrNotAvailableForCompressorRefrigerantError() : CapacityRegulationError(-203, "");

public sealed class CrAndFiCombinationError() : CapacityRegulationError(-257, "");

/// <summary>
/// Carries a caller-built message, unlike the other capacity-regulation errors, which leave it
/// empty.
/// </summary>
public sealed class CrValueBelowMinimumError(string message) : CapacityRegulationError(-268, message);

/// <summary>
/// Uses -262, not the -59 of MaxCrValueExceededError, so the two differ by code as well as by type.
/// </summary>
public sealed class MaximumCrExceeded() : CapacityRegulationError(-262, "");

#endregion

#region Compressor errors

public sealed class InvalidCompressorError() : CompressorError(-11);

public sealed class CompressorRefrigerantCombinationInvalidError() : CompressorError(-21);

public sealed class ChooseMotor2Error() : CompressorError(-27);

public sealed class ChooseMotor1Error() : CompressorError(-34);

public sealed class CompressorHasNoFiError() : CompressorError(-256);

public sealed class MissingMotorDataError() : CompressorError(-252);

#endregion

#region Electric supply errors

public sealed class UnsupportedElectricSupplyError() : ElectricSupplyError(-13);

public sealed class MaxCurrentExceededInFiError() : ElectricSupplyError(-264);

#endregion

#region Frequency inverter errors

public sealed class FiNotAvailableForOperatingModeError() : FrequencyInverterError(-203, "");

/// <summary>
/// The caller's message becomes the exception message; the other frequency-inverter errors pass an
/// empty one.
/// </summary>
public sealed class FrequencyNotInRangeError(string message) : FrequencyInverterError(-255, message);

public sealed class NoFrequencyInverterAvailable() : FrequencyInverterError(-502, "");

public sealed class CompressorOnlyAvailableWithInternalFI() : FrequencyInverterError(-263, "");

#endregion

#region LimitErrors

//Refrigeration Point outside capacity limits
public sealed class LowCondensingTempError(double suggestedTemperature, double temperatureDeviation, TemperatureUnit temperatureUnit)
    : OperatingPointOutsideOfLimitError(
        errorCode: -32,
        suggestedTemperature: suggestedTemperature,
        temperatureDeviation: temperatureDeviation,
        temperatureUnit: temperatureUnit,
        rounding: MidpointRounding.ToPositiveInfinity
    );
#endregion

#region OperatingModeErrors

public sealed class OperatingModeInvalidForModuleError() : OperatingModeError(-16);

public sealed class OperatingModeInvalidForCompressorError() : OperatingModeError(-22);

public sealed class ChooseDifferentOperatingModeError() : OperatingModeError(-39);

public sealed class NoEcoDataAvailableError() : OperatingModeError(-56);

#endregion

#region Evaporating Temp Errors

/// <summary>
/// Low limits round toward positive infinity, so the suggested minimum shown is never below the
/// converted value; LowCondensingTempError does the same.
/// </summary>
public sealed class LowEvaporatingTempError(double suggestedTemperature,  double temperatureDeviation, TemperatureUnit temperatureUnit)
    : OperatingPointOutsideOfLimitError(
        errorCode: -31,
        suggestedTemperature: suggestedTemperature,
        temperatureDeviation: temperatureDeviation,
        temperatureUnit: temperatureUnit,
        rounding: MidpointRounding.ToPositiveInfinity
    );
#endregion

#region Condensing Temp Errors

/// <summary>
/// High limits round toward negative infinity, so the suggested maximum shown never exceeds the
/// converted value, as with HighEvaporatingTempError.
/// </summary>
public sealed class HighCondensingTempError(double suggestedTemperature, double temperatureDeviation, TemperatureUnit temperatureUnit)
    : OperatingPointOutsideOfLimitError(
        errorCode: -30,
        suggestedTemperature: suggestedTemperature,
        temperatureDeviation: temperatureDeviation,
        temperatureUnit: temperatureUnit,
        rounding: MidpointRounding.ToNegativeInfinity
    );
#endregion

#region Evaporating Temp Errors

//Evaporating temp too high to the compressor
public sealed class HighEvaporatingTempError(double suggestedTemperature,  double temperatureDeviation, TemperatureUnit temperatureUnit)
    : OperatingPointOutsideOfLimitError(
        errorCode: -33,
        suggestedTemperature: suggestedTemperature,
        temperatureDeviation: temperatureDeviation,
        temperatureUnit: temperatureUnit,
        rounding: MidpointRounding.ToNegativeInfinity
    );
#endregion

#region Subcooling

public sealed class LiquidSubcoolingTooHigh()
: SubcoolingError(
 errorCode: -50,
 message: ""
);

/// <summary>
/// The value is formatted as an absolute temperature, because difference keeps its false default,
/// and rounded with ToEven.
/// </summary>
public sealed class LiquidSubcoolingTooLow(double temperature, TemperatureUnit temperatureUnit)
    : TemperatureException(
        errorCode: -54,
        suggestedTemperature: temperature,
        temperatureUnit: temperatureUnit,
        rounding: MidpointRounding.ToEven
    );

public sealed class LiquidSubcoolerTemperatureBeyondTolerableRange()
: SubcoolingError(
 errorCode: -57,
 message: ""
);

#endregion

#region Superheat

/// <summary>
/// Code -10 under the superheat base; the class carries no message.
/// </summary>
public sealed class InvalidInputError()
    : SuperheatError(
        errorCode: -10,
        message: ""
    );

public sealed class MaximumSuperheatExceeded()
    : SuperheatError(
        errorCode: -40,
        message: ""
    );

/// <summary>
/// Code -41 is also used by NegativeSuperHeatError.
/// </summary>
public sealed class SuperheatTooLowWithoutMeanReferenceTempError()
    : SuperheatError(
        errorCode: -41,
        message: ""
    );

public sealed class SuperheatTooLowWithMeanReferenceTempError(double suggestedTemperature, TemperatureUnit temperatureUnit)
    : TemperatureException(
        errorCode: -42,
        suggestedTemperature: suggestedTemperature,
        temperatureUnit: temperatureUnit,
        rounding: MidpointRounding.ToEven
    );

public sealed class UsefulSuperheatGreaterThanTotalSuperheatError() 
    : SuperheatError(
        errorCode: -43,
        message: ""
    );

/// <summary>
/// The only temperature error that exposes difference: when true, a Celsius message shows the
/// Kelvin interval as is and a Fahrenheit one uses the interval conversion instead of the absolute
/// one.
/// </summary>
public sealed class MaximumSuctionGasSuperheatExceeded(
                     double   allowedUsefulSuperheat,
                     TemperatureUnit temperatureUnit,
                     bool             difference = false
    ) 
    : TemperatureException(
        errorCode: -44,
        suggestedTemperature: allowedUsefulSuperheat,
        temperatureUnit: temperatureUnit,
        rounding: MidpointRounding.ToEven,
        difference: difference
    );

public sealed class SuctionGasSuperheatIsTooLowDewPoint() 
    : SuperheatError(
        errorCode: -192,
        message: ""
    );

/// <summary>
/// Code -193 is shared with NegativeSuperHeatErrorMin10KRefrigerant, which also formats a
/// temperature.
/// </summary>
public sealed class SuperheatTooLowDependentOnOperatingPointError(double suggestedTemperature, TemperatureUnit temperatureUnit)
    : TemperatureException(
        errorCode: -193,
        suggestedTemperature: suggestedTemperature,
        temperatureUnit: temperatureUnit,
        rounding: MidpointRounding.ToEven
    );

/// <summary>
/// Code -194 is shared by this class, the next one and NegativeSuperHeatErrorMin20KRefrigerant.
/// </summary>
public sealed class SuperheatTooLowIndependentOfOperatingPointError()
    : SuperheatError(
        errorCode: -194,
        message: ""
    );

public sealed class SuperheatTooLowDependentOnUserModeError()
    : SuperheatError(
        errorCode: -194,
        message: ""
    );

public sealed class SuctionGasLimitationForVarispeedError()
: SuperheatError(
 errorCode: -195,
 message: ""
);

public sealed class MaximumCompressorInletTempExceeded()
    : SuperheatError(
        errorCode: -197,
        message: ""
    );

public sealed class NegativeSuperHeatError()
: SuperheatError(
 errorCode: -41,
 message: ""
);

/// <summary>
/// Relies on TemperatureException's defaults: ToEven rounding and an absolute value.
/// </summary>
public sealed class NegativeSuperHeatErrorMin10KRefrigerant(double temperature, TemperatureUnit temperatureUnit) : TemperatureException(errorCode: -193, suggestedTemperature: temperature, temperatureUnit: temperatureUnit);

public sealed class NegativeSuperHeatErrorMin20KRefrigerant() : SuperheatError(errorCode: -194, message: "");

#endregion

#region Transcritical limit errors

/// <summary>
/// Formats the suggested limits for transcritical errors. Each limit gets a small correction scaled
/// by correctionSign before rounding; the callers pass +1 for minimum limits and -1 for maximum
/// limits. SI yields °C and bara, and every other unit system yields °F and psia, with pressure
/// converted from bar through BarPerPsi.
/// </summary>
internal static class TranscriticalErrorFormatting
{
    /// <summary>
    /// These corrections are added in °C or bar after being multiplied by correctionSign; the IP
    /// variants are picked whenever the unit system is not SI.
    /// </summary>
    private const double TemperatureCorrectionCelsiusSI = 0.049999;
    private const double TemperatureCorrectionCelsiusIP = 0.027777;
    private const double PressureCorrectionBarSI = 0.004999;
    private const double PressureCorrectionBarIP = 0.072374;
    /// <summary>
    /// Bar per psi; dividing a bar value by it gives psi.
    /// </summary>
    private const double BarPerPsi = 0.068948;

    /// <summary>
    /// One comma-separator format, created once and reused by every message.
    /// </summary>
    private static readonly NumberFormatInfo NumberFormat = new NumberFormatInfo { NumberDecimalSeparator = "," };

    /// <summary>
    /// Converts Kelvin to Celsius, applies the correction in Celsius, then formats with one
    /// decimal, converting to Fahrenheit when not SI. Example in SI: -10.02 °C with sign +1 becomes
    /// -9.970001, which rounds to "-10,0 °C".
    /// </summary>
    internal static string SaturationTemperature(double kelvin, int correctionSign, UnitSystem unitSystem)
    {
        var celsius = UnitConverter.KelvinToCelsius(kelvin);
        var corrected = unitSystem == UnitSystem.SI
            ? celsius + correctionSign * TemperatureCorrectionCelsiusSI
            : celsius + correctionSign * TemperatureCorrectionCelsiusIP;
        return Temperature(corrected, unitSystem, 1);
    }

    /// <summary>
    /// Uses the fixed critical temperature of 30.98 °C with two decimals and no correction, giving
    /// "30,98 °C" in SI.
    /// </summary>
    internal static string CriticalTemperature(UnitSystem unitSystem)
    {
        return Temperature(TranscriticalConstants.CriticalTemperatureCelsius, unitSystem, 2);
    }

    /// <summary>
    /// Takes the limit in bar and applies the correction in bar for both systems; for IP the
    /// corrected bar value is then divided by BarPerPsi. Example in SI: 80.013 bar with sign -1
    /// gives 80.008001, shown as "80,01 bara".
    /// </summary>
    internal static string HighPressureLimit(double bar, int correctionSign, UnitSystem unitSystem)
    {
        var corrected = unitSystem == UnitSystem.SI
            ? bar + correctionSign * PressureCorrectionBarSI
            : (bar + correctionSign * PressureCorrectionBarIP) / BarPerPsi;
        return Pressure(corrected, unitSystem);
    }

    /// <summary>
    /// No correction here: 73.773 bar shows as "73,77 bara" in SI, and divided by BarPerPsi it is
    /// about 1069.98, which prints as "1070,0 psia".
    /// </summary>
    internal static string CriticalPressure(UnitSystem unitSystem)
    {
        var value = unitSystem == UnitSystem.SI
            ? TranscriticalConstants.CriticalPressureBar
            : TranscriticalConstants.CriticalPressureBar / BarPerPsi;
        return Pressure(value, unitSystem);
    }

    /// <summary>
    /// decimals is applied after the Fahrenheit conversion, so rounding happens in the displayed
    /// unit.
    /// </summary>
    private static string Temperature(double celsius, UnitSystem unitSystem, int decimals)
    {
        if (unitSystem != UnitSystem.SI)
        {
            return Format(UnitConverter.CelsiusToFahrenheit(celsius), decimals, "°F");
        }

        return Format(celsius, decimals, "°C");
    }

    /// <summary>
    /// Pressure precision depends only on the unit system: two decimals for bara, one for psia.
    /// </summary>
    private static string Pressure(double value, UnitSystem unitSystem)
    {
        if (unitSystem != UnitSystem.SI)
        {
            return Format(value, 1, "psia");
        }

        return Format(value, 2, "bara");
    }

    /// <summary>
    /// Math.Round without a mode rounds halves to even. Only decimals equal to 2 selects "0.00";
    /// any other count prints one decimal, which fits the 1 or 2 the callers pass.
    /// </summary>
    private static string Format(double value, int decimals, string unitSymbol)
    {
        var rounded = Math.Round(value, decimals);
        var pattern = decimals == 2 ? "0.00" : "0.0";
        return rounded.ToString(pattern, NumberFormat) + " " + unitSymbol;
    }
}

/// <summary>
/// Up to the transcritical errors, these classes carry no message except MaxDgtTooHighException,
/// which formats the allowed maximum as an absolute temperature with ToEven rounding.
/// </summary>
public sealed class OilCoolingRequiredException() : ErrorCodeException(-151);

public sealed class MaxDgtTooHighException(double maxAllowedDgt, TemperatureUnit temperatureUnit)
    : TemperatureException(errorCode: -162, suggestedTemperature: maxAllowedDgt, temperatureUnit: temperatureUnit);

public sealed class MaxDgtTooLowException() : ErrorCodeException(-164);

public sealed class AdditionalCoolingNotAvailable() : ErrorCodeException(-148);

public sealed class OutOfApplicationRangeDgtTooHigh() : ErrorCodeException(-149);

/// <summary>
/// Evaporating temperature is too low for the transcritical coil map.
/// Suggested minimum evaporating temperature is the saturation temperature at the minimum low side pressure.
/// </summary>
public sealed class TranscriticalLowEvaporatingTempError(double saturationTempAtMinPressure, UnitSystem unitSystem)
    : ErrorCodeException(-31, TranscriticalErrorFormatting.SaturationTemperature(saturationTempAtMinPressure, correctionSign: 1, unitSystem));

/// <summary>
/// Condensing temperature is too low for the transcritical coil map.
/// Suggested minimum condensing temperature is the saturation temperature at the minimum low side pressure.
/// </summary>
public sealed class TranscriticalLowCondensingTempError(double saturationTempAtMinPressure, UnitSystem unitSystem)
    : ErrorCodeException(-32, TranscriticalErrorFormatting.SaturationTemperature(saturationTempAtMinPressure, correctionSign: 1, unitSystem));

/// <summary>
/// Evaporating temperature is too high for the transcritical coil map.
/// Suggested maximum evaporating temperature is the saturation temperature at the maximum low side pressure.
/// </summary>
public sealed class TranscriticalHighEvaporatingTempError(double saturationTempAtMaxPressure, UnitSystem unitSystem)
    : ErrorCodeException(-33, TranscriticalErrorFormatting.SaturationTemperature(saturationTempAtMaxPressure, correctionSign: -1, unitSystem));

/// <summary>
/// High pressure is above the maximum allowed for the operating mode.
/// </summary>
public sealed class HighPressureAboveLimitError(double maxHighPressureBar, UnitSystem unitSystem)
    : ErrorCodeException(-230, TranscriticalErrorFormatting.HighPressureLimit(maxHighPressureBar, correctionSign: -1, unitSystem));

/// <summary>
/// High pressure is below the minimum allowed for the operating mode.
/// </summary>
public sealed class HighPressureBelowLimitError(double minHighPressureBar, UnitSystem unitSystem)
    : ErrorCodeException(-232, TranscriticalErrorFormatting.HighPressureLimit(minHighPressureBar, correctionSign: 1, unitSystem));

/// <summary>
/// Gas cooler outlet temperature is outside the valid range [0 °C, T_crit].
/// </summary>
public sealed class GasCoolerOutletTempOutsideRangeError() : ErrorCodeException(-237);

/// <summary>
/// High pressure is below the critical pressure for the current refrigerant.
/// </summary>
public sealed class HighPressureBelowCriticalPressureError(UnitSystem unitSystem)
    : ErrorCodeException(-234, TranscriticalErrorFormatting.CriticalPressure(unitSystem));

/// <summary>
/// Condensing temperature is above the critical temperature for transcritical operation.
/// </summary>
public sealed class CondensingTempAboveCriticalError(UnitSystem unitSystem)
    : ErrorCodeException(-235, TranscriticalErrorFormatting.CriticalTemperature(unitSystem));

/// <summary>
/// Evaporating temperature is above the critical temperature for transcritical operation.
/// </summary>
public sealed class EvaporatingTempAboveCriticalError(UnitSystem unitSystem)
    : ErrorCodeException(-236, TranscriticalErrorFormatting.CriticalTemperature(unitSystem));

#endregion
}

namespace Domain
{
/// <summary>
/// Platform-independent transcritical constants.
/// </summary>
public static class TranscriticalConstants
{
    /// <summary>
    /// Transcritical switch pressure threshold in Bar, very close to the critical point.
    /// </summary>
    public const double CriticalPressureBar = 73.773;

    /// <summary>
    /// Transcritical switch temperature threshold in Celsius, very close to the critical temperature.
    /// </summary>
    public const double CriticalTemperatureCelsius = 30.98;

    // Application limit thresholds

    /// <summary>
    /// Transcritical limit is 75 bara for internal FI.
    /// </summary>
    public const double MinHighPressureInternalFiBar = 75;

    /// <summary>
    /// Gas cooler outlet temperature lower limit.
    /// </summary>
    public const double MinGasCoolerOutletCelsius = 0;

    // CSH1 transcritical MinLowPressure

    /// <summary>
    /// Minimum low-side pressure for CSH1 transcritical.
    /// </summary>
    public const double MinLowPressureBar = 19.695;
}
}
