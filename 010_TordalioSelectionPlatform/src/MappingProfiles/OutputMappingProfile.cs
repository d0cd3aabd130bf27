/*
 * Turns the selection engine's system reports into the flat API output record, and turns the
 * VELVORA tech data into its own small output record. MapOutputs reads the first result for
 * errors, settings and the first compressor, and an optional second result for a second
 * compressor. It then converts every physical value to the requested unit system and derives
 * efficiency ratios from the converted values. Last, it blanks selected fields when capacity
 * regulation is low. The private helpers handle the evaporator or condenser capacity choice and
 * the cut-off for discharge gas temperature.
 */
using Tordalio.Selection;
using Tordalio.Selection.Platform;
using Tordalio.Selection.Platform.Compressor;
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.VELVORA.TechData;
using Tordalio.Selection.Platform.Operator;
using Tordalio.Selection.Platform.Results;
using Domain.Exceptions;
using Domain.Models;
using Domain.Utils;

namespace Tordalio.Selection.Platform.MappingProfiles;


public static class OutputMappingProfile
{
    #region Public Methods


    /// <summary>
    /// The first entry decides success or failure for the whole output, and its settings (unit
    /// system, system mode, CO2 flag) apply to both compressors. The second entry, if present, only
    /// adds the "2" fields.
    /// </summary>
    public static ApiSystemOutput MapOutputs(IList<Result<ISystemReport>> results)
    {
        // An empty list has no first entry to read, so it is rejected before any indexing.
        if (results.Count == 0)
        {
            throw new ArgumentException("Results list cannot be empty");
        }

        if (results[0].IsFailure)
        {

            // Known error codes keep their own code and message, and a null message becomes an
            // empty string so o_Err is never null on this path.
            if (results[0].Error is ErrorCodeException ex)
            {
                return new ApiSystemOutput()
                {
                    result = ex.ErrorCode,
                    o_Err = ex.ErrorMessage ?? string.Empty
                };
            }

            // Any other failure is reported as an unhandled error with its message.
            return new()
            {
                result = new UnhandledError().ErrorCode,
                o_Err = results[0].Error.Message
            };
        }

        // On success the first report's Outputs must hold at least one entry: First() and [0]
        // throw on an empty list.
        UnitSystem unitSystem = results[0].Value.Operator.APIinput.Settings.UnitSystem;
        bool isRefrigerationSystem = results[0].Value.Operator.APIinput.SystemConfig.SystemMode == SystemMode.Refrigeration;
        // The CO2 flag comes from compressor 1 only, and it also picks the temperature limit for
        // compressor 2.
        bool IsRefrigerantCO2 = results[0].Value.Outputs.First().IsRefrigerantCO2;
        
        CompressorSystemOutput compressor1 = results[0].Value.Outputs[0];
        // ElementAtOrDefault returns null when only one result was passed, which means a
        // single-compressor system.
        Result<ISystemReport>? parallel = results.ElementAtOrDefault(1);
        // A failed second result does not fail the call: compressor 2 is simply left out, and its
        // fields keep the defaults set by ApiSystemOutput.
        CompressorSystemOutput? compressor2 = parallel is not null && parallel.IsSuccess ? parallel.Value.Outputs[0] : null;

        // Unit-independent values are set here, and missing min/max frequencies are reported as 0.
        ApiSystemOutput result = new()
        {
            o_I1 = compressor1.CurrentConsumption,
            o_COS1 = compressor1.CosPhi,
            o_OP1 = (int)compressor1.OperatingMode,
            o_FCFmin1 = compressor1.MinFrequency ?? 0,
            o_FCFmax1 = compressor1.MaxFrequency ?? 0,
            o_PC1 = compressor1.OptimumHighPressure,
            o_FCF1 = compressor1.Frequency,
            o_T1 = compressor1.CompressorName ?? string.Empty,
            o_TH1 = LimitDischargeGasTemperature(compressor1.DGT, IsRefrigerantCO2, unitSystem),
            o_Hint1 = results[0].Value.Hints.Hint1,
            o_Hint2 = results[0].Value.Hints.Hint2,
        };

        if (compressor2 is not null)
        {
            result.o_I2 = compressor2.CurrentConsumption;
            result.o_COS2 = compressor2.CosPhi;
            result.o_OP2 = (int)compressor2.OperatingMode;
            result.o_FCFmin2 = compressor2.MinFrequency ?? 0;
            result.o_FCFmax2 = compressor2.MaxFrequency ?? 0;
            result.o_PC2 = compressor2.OptimumHighPressure;
            result.o_FCF2 = compressor2.Frequency;
            result.o_T2 = compressor2.CompressorName ?? string.Empty;
            result.o_TH2 = LimitDischargeGasTemperature(compressor2.DGT, IsRefrigerantCO2, unitSystem);
        }

        // Capacities become kBtu/h in imperial and kW otherwise, but power consumption
        // (output_1/output_2) is kW in both branches. Displacement becomes ft³/h or m³/h, and mass
        // flow becomes lb/h or kg/h. o_Q is the evaporating capacity for refrigeration and the
        // condenser capacity for any other mode.
        if (unitSystem == UnitSystem.IMPERIAL)
        {
            result.o_QC1 = UnitConverter.WattTokBtuPerHour(compressor1.CondenserCapacity);
            result.output_1 = UnitConverter.WattToKiloWatt(compressor1.PowerConsumption);
            result.o_QH1 = UnitConverter.WattTokBtuPerHour(compressor1.CondenserCapacityWithRadiation);
            result.o_Q1 = UnitConverter.WattTokBtuPerHour(isRefrigerationSystem ? compressor1.EvaporatingCapacity : compressor1.CondenserCapacity);
            result.o_QN1 = compressor1.NormEvaporatingCapacity.HasValue ? UnitConverter.WattTokBtuPerHour(compressor1.NormEvaporatingCapacity.Value) : null;
            result.o_QU1 = UnitConverter.WattTokBtuPerHour(compressor1.EvaporatorCapacity);
            result.o_VG1 = UnitConverter.CubicMeterPerSecondToCubicFootPerHour(compressor1.GeometricDisplacement);
            result.o_M1 = UnitConverter.KgPerSecondToPoundPerHour(compressor1.MassFlow);
            result.o_Qmax1 = SetMinMaxCapacity(unitSystem, isRefrigerationSystem, compressor1.MaxEvaporatorCapacity, compressor1.MaxCondenserCapacity);
            result.o_Qmin1 = SetMinMaxCapacity(unitSystem, isRefrigerationSystem, compressor1.MinEvaporatorCapacity, compressor1.MinCondenserCapacity);

            if (compressor2 is not null)
            {
                result.o_QC2 = UnitConverter.WattTokBtuPerHour(compressor2.CondenserCapacity);
                result.output_2 = UnitConverter.WattToKiloWatt(compressor2.PowerConsumption);
                result.o_QH2 = UnitConverter.WattTokBtuPerHour(compressor2.CondenserCapacityWithRadiation);
                result.o_Q2 = UnitConverter.WattTokBtuPerHour(isRefrigerationSystem ? compressor2.EvaporatingCapacity : compressor2.CondenserCapacity);
                result.o_QN2 = compressor2.NormEvaporatingCapacity.HasValue ? UnitConverter.WattTokBtuPerHour(compressor2.NormEvaporatingCapacity.Value) : null;
                result.o_QU2 = UnitConverter.WattTokBtuPerHour(compressor2.EvaporatorCapacity);
                result.o_VG2 = UnitConverter.CubicMeterPerSecondToCubicFootPerHour(compressor2.GeometricDisplacement);
                result.o_M2 = UnitConverter.KgPerSecondToPoundPerHour(compressor2.MassFlow);
                result.o_Qmax2 = SetMinMaxCapacity(unitSystem, isRefrigerationSystem, compressor2.MaxEvaporatorCapacity, compressor2.MaxCondenserCapacity);
                result.o_Qmin2 = SetMinMaxCapacity(unitSystem, isRefrigerationSystem, compressor2.MinEvaporatorCapacity, compressor2.MinCondenserCapacity);
            }
        }
        else
        {
            result.o_QC1 = UnitConverter.WattToKiloWatt(compressor1.CondenserCapacity);
            result.output_1 = UnitConverter.WattToKiloWatt(compressor1.PowerConsumption);
            result.o_QH1 = UnitConverter.WattToKiloWatt(compressor1.CondenserCapacityWithRadiation);
            result.o_Q1 = UnitConverter.WattToKiloWatt(isRefrigerationSystem ? compressor1.EvaporatingCapacity : compressor1.CondenserCapacity);
            result.o_QN1 = compressor1.NormEvaporatingCapacity.HasValue ? UnitConverter.WattToKiloWatt(compressor1.NormEvaporatingCapacity.Value) : null;
            result.o_QU1 = UnitConverter.WattToKiloWatt(compressor1.EvaporatorCapacity);
            result.o_VG1 = UnitConverter.CubicMeterPerSecondToCubicMeterPerHour(compressor1.GeometricDisplacement);
            result.o_M1 = UnitConverter.KgPerSecondToKgPerHour(compressor1.MassFlow);
            result.o_Qmax1 = SetMinMaxCapacity(unitSystem, isRefrigerationSystem, compressor1.MaxEvaporatorCapacity, compressor1.MaxCondenserCapacity);
            result.o_Qmin1 = SetMinMaxCapacity(unitSystem, isRefrigerationSystem, compressor1.MinEvaporatorCapacity, compressor1.MinCondenserCapacity);

            if (compressor2 is not null)
            {
                result.o_QC2 = UnitConverter.WattToKiloWatt(compressor2.CondenserCapacity);
                result.output_2 = UnitConverter.WattToKiloWatt(compressor2.PowerConsumption);
                result.o_QH2 = UnitConverter.WattToKiloWatt(compressor2.CondenserCapacityWithRadiation);
                result.o_Q2 = UnitConverter.WattToKiloWatt(isRefrigerationSystem ? compressor2.EvaporatingCapacity : compressor2.CondenserCapacity);
                result.o_QN2 = compressor2.NormEvaporatingCapacity.HasValue ? UnitConverter.WattToKiloWatt(compressor2.NormEvaporatingCapacity.Value) : null;
                result.o_QU2 = UnitConverter.WattToKiloWatt(compressor2.EvaporatorCapacity);
                result.o_VG2 = UnitConverter.CubicMeterPerSecondToCubicMeterPerHour(compressor2.GeometricDisplacement);
                result.o_M2 = UnitConverter.KgPerSecondToKgPerHour(compressor2.MassFlow);
                result.o_Qmax2 = SetMinMaxCapacity(unitSystem, isRefrigerationSystem, compressor2.MaxEvaporatorCapacity, compressor2.MaxCondenserCapacity);
                result.o_Qmin2 = SetMinMaxCapacity(unitSystem, isRefrigerationSystem, compressor2.MinEvaporatorCapacity, compressor2.MinCondenserCapacity);
            }
        }



        // The ratio is built from the already converted values. In metric, o_QU1 = 12 kW with
        // output_1 = 4 kW gives o_E1 = 3. In imperial the numerator is kBtu/h, so the ratio is
        // kBtu/h per kW. At zero power the efficiencies are left unset rather than divided by
        // zero.
        if (result?.output_1 != 0)
        {
            result.o_E1 = isRefrigerationSystem ? result.o_QU1 / result.output_1 : result.o_QC1 / result.output_1;
            // If o_QN1 is null (no norm evaporating capacity), the nullable division makes o_EN1
            // null.
            result.o_EN1 = result.o_QN1 / result.output_1;
        }

        // The same rule holds for the second compressor, whose fields are only filled when
        // compressor 2 was mapped.
        if (result?.output_2 != 0)
        {
            result.o_E2 = isRefrigerationSystem ? result.o_QU2 / result.output_2 : result.o_QC2 / result.output_2;
            result.o_EN2 = result.o_QN2 / result.output_2;
        }

        // Only compressor 1's flag is checked, yet the fields of both compressors are cleared. The
        // power, current, condenser and heating capacities, efficiencies and cos phi are cleared.
        // The o_Q, o_QU, o_QN, o_EN, frequency and temperature fields keep their values.
        if (compressor1.IsCapacityRegulationLow)
        {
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

    /// <summary>
    /// A tandem product reports a multiplier of 2 and any other product 1. The maximum power
    /// consumption is narrowed from its source type to float.
    /// </summary>
    public static VELVORATechDataOutputDto MapVELVORATechDataOutput(VELVORATechDataOutput velvoraTechDataOutput)
    {
        return new()
        {
            result = velvoraTechDataOutput.ErrorCode,
            o_Mult = velvoraTechDataOutput.IsProductTandem ? 2 : 1,
            o_PC = (float)velvoraTechDataOutput.MaxPowerConsumption
        };
    }
    #endregion

    #region Private Method

    /// <summary>
    /// Refrigeration systems report the evaporator bound and other modes the condenser bound. A
    /// null bound stays null. METRIC gives kW, and any other unit system gives kBtu/h.
    /// </summary>
    private static double? SetMinMaxCapacity(
        UnitSystem unitSystem,
        bool isRefrigerationSystem,
        double? EvaporatorCapacity,
        double? CondenserCapacity)
    {
        if (isRefrigerationSystem)
        {
            return EvaporatorCapacity is not null ? unitSystem == UnitSystem.METRIC ? Domain.Utils.UnitConverter.WattToKiloWatt(EvaporatorCapacity.GetValueOrDefault()) : Domain.Utils.UnitConverter.WattTokBtuPerHour(EvaporatorCapacity.GetValueOrDefault()) : null;
        }

        return CondenserCapacity is not null ? unitSystem == UnitSystem.METRIC ? UnitConverter.WattToKiloWatt(CondenserCapacity.GetValueOrDefault()) : UnitConverter.WattTokBtuPerHour(CondenserCapacity.GetValueOrDefault()) : null;

    }

    /// <summary>
    /// The input is in Kelvin, and the limit is checked in Celsius before converting for display.
    /// For example, 420 K is 146.85 °C. That is hidden (null) for a non-CO2 refrigerant, whose
    /// limit is 140 °C. For CO2, whose limit is 160 °C, it is shown as 146.85 °C, or about 296.3 °F
    /// in imperial.
    /// </summary>
    private static double? LimitDischargeGasTemperature(double dischargeGasTemp, bool isRefrigerantCO2, UnitSystem unitSystem)
    {
        // The comparison is strictly greater than, so a value exactly at the limit is still shown.
        if (isRefrigerantCO2 == false)
        {
            //If TH > 140_C, then not display TH in the output
            if (UnitConverter.KelvinToCelsius(dischargeGasTemp) > 140)
            {
                return null;
            }
        }
        else //CO2
        {
            //If TH > 160_C, then not display TH in the output
            if (UnitConverter.KelvinToCelsius(dischargeGasTemp) > 160)
            {
                return null;
            }
        }

        // Any unit system other than IMPERIAL is shown in Celsius.
        return unitSystem == UnitSystem.IMPERIAL
              ? UnitConverter.KelvinToFahrenheit(dischargeGasTemp)
              : UnitConverter.KelvinToCelsius(dischargeGasTemp);
    }
    #endregion
}
