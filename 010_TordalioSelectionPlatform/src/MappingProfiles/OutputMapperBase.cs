/*
 * Turns the list of calculated system reports into one ApiSystemOutput. MapOutputs stops at a
 * failed first result; otherwise it reads unit system, system mode and the norm-conditions
 * decision from the first report's input. SetCompressorOutputs then fills the "1" fields, and the
 * "2" fields when a second result succeeded. Efficiency ratios are computed next, then the
 * module's hooks add their fields, and a low capacity regulation flag on the first compressor
 * clears several values at the end. The protected Convert helpers pass null through and otherwise
 * pick the metric or the imperial unit.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.MappingProfiles;
using Tordalio.Selection.Platform.Abstractions.Operator;
using Domain.Exceptions;
using Domain.Models;
using Domain.Results;
using Domain.Utils;

namespace Tordalio.Selection.Platform.MappingProfiles;

/// <summary>
/// Maps the calculated reports to the API output: the fields every module reports, in the unit
/// system of the request (capacities kW or kBtu/h, power kW, temperatures °C or °F, mass flow kg/h
/// or lb/h); a module adds its own fields and decides the discharge gas temperature, operating mode
/// and whether norm values are shown.
/// </summary>
public abstract class OutputMapperBase : IOutputMapper
{
    /// <summary>
    /// Called after the efficiency ratios are set, so a module sees, and can overwrite, the
    /// converted "1" and "2" fields; secondOutput is null when there is no successful second
    /// result.
    /// </summary>
    public abstract void SetModuleSpecificOutputs(ApiSystemOutput output, CompressorSystemOutput firstOutput,
        CompressorSystemOutput? secondOutput, UnitSystem unitSystem, ReferenceTemperature referenceTemperature);

    /// <summary>
    /// Called once per compressor, and its value is stored in o_TH1 or o_TH2 without further
    /// conversion, so it has to be in the request's unit system already.
    /// </summary>
    public abstract double? GetDischargeGasTemperature(CompressorSystemOutput output, RefrigerantData refrigerant,
        UnitSystem unitSystem, UserMode userMode);

    public abstract double? GetAdditionalCoolingCapacity(CompressorSystemOutput output, UnitSystem unitSystem);

    public abstract double? GetAdditionalCompressorInletMassflow(CompressorSystemOutput output, UnitSystem unitSystem);

    public abstract double? GetLiquidTemperatureOutput(CompressorSystemOutput output, UnitSystem unitSystem);

    /// <summary>
    /// Called once per compressor; the value goes straight to o_OP1 or o_OP2.
    /// </summary>
    public abstract int GetOperatingMode(EcoMode ecoMode, CompressorSystemOutput systemOutput);

    /// <summary>
    /// Decided once per call for both compressors; when false, normCapacity stays null, so
    /// o_QN1/o_QN2 are null and the lifted division also leaves o_EN1/o_EN2 null.
    /// </summary>
    public abstract bool ShouldShowNormConditions(bool isRefrigerationSystem, int selectedCR, FrequencyInverterType fiType);

    public ApiSystemOutput MapOutputs(IList<Result<ISystemReport>> results)
    {
        // An empty list throws, while a failed first result still yields an output that carries an
        // error code.
        if (results.Count == 0)
        {
            throw new ArgumentException("Results list cannot be empty");
        }

        // Only a failure of the first result stops the mapping; a failed second result is simply
        // dropped further down.
        if (results[0].IsFailure)
        {
            // A failure without an error code (for example a failed server call) is reported as an
            // unhandled error.
            ErrorCodeException ex = results[0].Error as ErrorCodeException ?? new UnhandledError(results[0].Error.Message);
            // The error output carries only the code and the text; every other field keeps its
            // default.
            return new ApiSystemOutput
            {
                result = ex.ErrorCode,
                o_Err = ex.ErrorMessage ?? string.Empty
            };
        }

        // The first report's input sets the units and the system mode for both compressors.
        var apiInput = results[0].Value.APIinput;
        var unitSystem = apiInput.Settings.UnitSystem;
        var isRefrigerationSystem = apiInput.SystemConfig.SystemMode == SystemMode.RefrigerationSystem;
        var showNormConditions = ShouldShowNormConditions(isRefrigerationSystem,
            apiInput.CompressorData.CapacityRegulation, apiInput.FrequencyInverterConfig.Type);

        // Only the first element of each report's Outputs is mapped.
        var compressor1 = results[0].Value.Outputs[0];
        // A second result is optional; only a successful one fills the "2" fields.
        var parallel = results.ElementAtOrDefault(1);
        var compressor2 = parallel is not null && parallel.IsSuccess ? parallel.Value.Outputs[0] : null;

        // Hints come from the first report only.
        var result = new ApiSystemOutput
        {
            o_Hint1 = results[0].Value.Hints.Hint1,
            o_Hint2 = results[0].Value.Hints.Hint2
        };
        SetCompressorOutputs(result, compressor1, 1, apiInput, isRefrigerationSystem, showNormConditions);
        if (compressor2 is not null)
        {
            SetCompressorOutputs(result, compressor2, 2, apiInput, isRefrigerationSystem, showNormConditions);
        }

        // Efficiency ratio uses already converted values: in refrigeration mode evaporator
        // capacity over power, otherwise condenser capacity over power. A zero power leaves it
        // unset.
        if (result.output_1 != 0)
        {
            // Example in metric units: o_QU1 = 10 kW and output_1 = 2.5 kW give o_E1 = 4. In
            // imperial units the capacity is in kBtu/h while power stays in kW, so 34.12 kBtu/h
            // over 2.5 kW gives about 13.6.
            result.o_E1 = isRefrigerationSystem ? result.o_QU1 / result.output_1 : result.o_QC1 / result.output_1;
            result.o_EN1 = result.o_QN1 / result.output_1;
        }

        if (result.output_2 != 0)
        {
            result.o_E2 = isRefrigerationSystem ? result.o_QU2 / result.output_2 : result.o_QC2 / result.output_2;
            result.o_EN2 = result.o_QN2 / result.output_2;
        }

        SetModuleSpecificOutputs(result, compressor1, compressor2, unitSystem,
            apiInput.OperatingConditions.ReferenceTemperature);

        // Only the first compressor's flag is read, yet it clears power, current, capacity,
        // efficiency and cos phi for both compressors.
        if (compressor1.IsCapacityRegulationLow)
        {
            // o_Q1, o_QU1, o_QN1, o_EN1 and the frequency, pressure and mass flow fields are left
            // as they are.
            result.output_1 = null;
            result.output_2 = null;
            result.o_I1 = null;
            result.o_I2 = null;
            result.o_QC1 = null;
            result.o_QC2 = null;
            result.o_E1 = null;
            result.o_E2 = null;
            result.o_QH1 = null;
            result.o_QH2 = null;
            result.o_COS1 = null;
            result.o_COS2 = null;
        }

        return result;
    }

    private void SetCompressorOutputs(ApiSystemOutput result, CompressorSystemOutput compressor, int number,
        Abstractions.Inputs.APIinput apiInput, bool isRefrigerationSystem, bool showNormConditions)
    {
        var unitSystem = apiInput.Settings.UnitSystem;
        // In refrigeration mode the reported capacity and its limits are evaporator-side values;
        // in any other mode they are condenser-side values.
        var capacity = isRefrigerationSystem ? compressor.EvaporatingCapacity : compressor.CondenserCapacity;
        // The norm capacity is always the evaporating one, whatever the system mode.
        var normCapacity = showNormConditions ? ConvertCapacity(compressor.NormEvaporatingCapacity, unitSystem) : null;
        var minCapacity = ConvertCapacity(isRefrigerationSystem ? compressor.MinEvaporatorCapacity : compressor.MinCondenserCapacity, unitSystem);
        var maxCapacity = ConvertCapacity(isRefrigerationSystem ? compressor.MaxEvaporatorCapacity : compressor.MaxCondenserCapacity, unitSystem);
        var dischargeGasTemperature = GetDischargeGasTemperature(compressor, apiInput.RefrigerantData, unitSystem, apiInput.Settings.UserMode);
        var operatingMode = GetOperatingMode(apiInput.OperatingConditions.EcoMode, compressor);
        // The engine gives m³/s; for example, 0.01 m³/s becomes 36 m³/h in metric units.
        var displacement = unitSystem == UnitSystem.SI
            ? compressor.GeometricDisplacement.CubicMeterPerSecondToCubicMeterPerHour()
            : compressor.GeometricDisplacement.CubicMeterPerSecondToCubicFootPerHour();
        // This is the condenser mass flow; a missing value is reported as 0.
        var massFlow = ConvertMassflow(compressor.CondenserMassFlow, unitSystem) ?? 0;

        // Any number other than 1 fills the "2" fields.
        if (number == 1)
        {
            result.o_T1 = compressor.CompressorName ?? string.Empty;
            result.o_OP1 = operatingMode;
            result.o_I1 = compressor.CurrentConsumption;
            result.o_COS1 = compressor.CosPhi;
            result.o_FCF1 = compressor.Frequency;
            // Missing frequency limits and a missing optimum high pressure become 0, while
            // condenser, radiation, norm and min/max capacities stay null when missing.
            result.o_FCFmin1 = compressor.MinFrequency ?? 0;
            result.o_FCFmax1 = compressor.MaxFrequency ?? 0;
            result.o_PC1 = ConvertPressure(compressor.OptimumHighPressure, unitSystem) ?? 0;
            result.o_TH1 = dischargeGasTemperature;
            result.o_Q1 = ConvertCapacity(capacity, unitSystem) ?? 0;
            result.o_QU1 = ConvertCapacity(compressor.EvaporatorCapacity, unitSystem) ?? 0;
            result.o_QC1 = ConvertCapacity(compressor.CondenserCapacity, unitSystem);
            result.o_QH1 = ConvertCapacity(compressor.CondenserCapacityWithRadiation, unitSystem);
            result.o_QN1 = normCapacity;
            result.o_Qmin1 = minCapacity;
            result.o_Qmax1 = maxCapacity;
            // Power is reported in kW in both unit systems, for example 2500 W as 2.5.
            result.output_1 = compressor.PowerConsumption.WattToKiloWatt();
            result.o_VG1 = displacement;
            result.o_M1 = massFlow;
        }
        else
        {
            result.o_T2 = compressor.CompressorName ?? string.Empty;
            result.o_OP2 = operatingMode;
            result.o_I2 = compressor.CurrentConsumption;
            result.o_COS2 = compressor.CosPhi;
            result.o_FCF2 = compressor.Frequency;
            result.o_FCFmin2 = compressor.MinFrequency ?? 0;
            result.o_FCFmax2 = compressor.MaxFrequency ?? 0;
            result.o_PC2 = ConvertPressure(compressor.OptimumHighPressure, unitSystem) ?? 0;
            result.o_TH2 = dischargeGasTemperature;
            result.o_Q2 = ConvertCapacity(capacity, unitSystem) ?? 0;
            result.o_QU2 = ConvertCapacity(compressor.EvaporatorCapacity, unitSystem) ?? 0;
            result.o_QC2 = ConvertCapacity(compressor.CondenserCapacity, unitSystem);
            result.o_QH2 = ConvertCapacity(compressor.CondenserCapacityWithRadiation, unitSystem);
            result.o_QN2 = normCapacity;
            result.o_Qmin2 = minCapacity;
            result.o_Qmax2 = maxCapacity;
            result.output_2 = compressor.PowerConsumption.WattToKiloWatt();
            result.o_VG2 = displacement;
            result.o_M2 = massFlow;
        }
    }

    /// <summary>W to kW (metric) or kBtu/h (imperial).</summary>
    protected static double? ConvertCapacity(double? watt, UnitSystem unitSystem) =>
        watt is not { } value ? null : unitSystem == UnitSystem.SI ? value.WattToKiloWatt() : value.WattTokBtuPerHour();

    /// <summary>K to °C (metric) or °F (imperial).</summary>
    protected static double? ConvertTemperature(double? kelvin, UnitSystem unitSystem) =>
        kelvin is not { } value ? null : unitSystem == UnitSystem.SI ? value.KelvinToCelsius() : value.KelvinToFahrenheit();

    /// <summary>kg/s to kg/h (metric) or lb/h (imperial).</summary>
    protected static double? ConvertMassflow(double? kgPerSecond, UnitSystem unitSystem) =>
        kgPerSecond is not { } value ? null : unitSystem == UnitSystem.SI ? value.KgPerSecondToKgPerHour() : value.KgPerSecondToPoundPerHour();

    /// <summary>Pa to bar (metric) or psig (imperial).</summary>
    protected static double? ConvertPressure(double? pascal, UnitSystem unitSystem) =>
        pascal is not { } value ? null : unitSystem == UnitSystem.SI ? value.PascalToBar() : value.PascalToPsig();

    /// <summary>m³/s to m³/h (metric) or US gal/min (imperial).</summary>
    protected static double? ConvertOilVolumeFlow(double? cubicMeterPerSecond, UnitSystem unitSystem) =>
        cubicMeterPerSecond is not { } value ? null : unitSystem == UnitSystem.SI
            ? value.CubicMeterPerSecondToCubicMeterPerHour()
            : value.CubicMeterPerSecondToCubicMeterPerHour().CubicMeterPerHourToAmericanGallonPerMinute();
}
