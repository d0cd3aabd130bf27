/*
 * Defines the CS system output record and the mapper that fills its CS-specific fields from one or
 * two compressor system results. Slot-1 fields come from the first result, and slot-2 fields are
 * written only when a second result exists. Each value is converted into the requested unit
 * system. Helper overrides decide which underlying quantity feeds a field: injection and eco
 * temperatures follow the reference temperature, while additional capacity follows the cooling
 * mode. Additional mass flow uses whichever flow is present, and the liquid temperature prefers
 * the subcooler outlet over the condenser outlet.
 */
using Tordalio.Selection.Platform.Abstractions.Operator;
using Tordalio.Selection.Platform.MappingProfiles;
using Tordalio.Selection.Platform.CS.Utils;
using Domain.Models;
using Domain.Utils;

namespace Tordalio.Selection.Platform.CS.Outputs;

using CompressorSystem = Tordalio.Selection.Platform.Abstractions.CompressorSystem;

/// <summary>
/// Adds no members to ApiSystemOutput and only gives the CS module its own output record type.
/// </summary>
public record CSApiSystemOutput : ApiSystemOutput
{
}

public class CSOutputMapper : OutputMapperBase
{
    /// <summary>
    /// The first output fills the slot-1 fields and a second output the slot-2 fields.
    /// </summary>
    public override void SetModuleSpecificOutputs(
        ApiSystemOutput output,
        CompressorSystem.CompressorSystemOutput firstOutput,
        CompressorSystem.CompressorSystemOutput? secondOutput,
        UnitSystem unitSystem,
        ReferenceTemperature referenceTemperature)
    {
        // The public Get* overrides already return converted values. The private injection and eco
        // helpers return raw temperatures, which are wrapped in ConvertTemperature here.
        output.o_QA1 = GetAdditionalCoolingCapacity(firstOutput, unitSystem);
        output.o_ME1 = GetAdditionalCompressorInletMassflow(firstOutput, unitSystem);
        output.o_ML1 = ConvertMassflow(firstOutput.EvaporatorMassFlow, unitSystem);
        output.o_TJ1 = ConvertTemperature(GetInjectionTemperature(firstOutput, referenceTemperature), unitSystem);
        output.o_PJ1 = ConvertPressure(firstOutput.LiquidInjectionPressure, unitSystem);
        output.o_TE1 = ConvertTemperature(GetEcoTemperature(firstOutput, referenceTemperature), unitSystem);
        output.o_PE1 = ConvertPressure(firstOutput.EcoPressure, unitSystem);
        output.o_TL1 = GetLiquidTemperatureOutput(firstOutput, unitSystem);
        output.o_QS1 = ConvertCapacity(firstOutput.SubcoolerCapacity, unitSystem);
        output.o_TOL1 = ConvertTemperature(firstOutput.OilCoolerOutletTemperature, unitSystem);
        output.o_VOL1 = ConvertOilVolumeFlow(firstOutput.OilVolumeFlow, unitSystem);

        // Without a second output, the slot-2 fields are not touched and keep whatever the output
        // object already held.
        if (secondOutput is not null)
        {
            output.o_QA2 = GetAdditionalCoolingCapacity(secondOutput, unitSystem);
            output.o_ME2 = GetAdditionalCompressorInletMassflow(secondOutput, unitSystem);
            output.o_ML2 = ConvertMassflow(secondOutput.EvaporatorMassFlow, unitSystem);
            output.o_TJ2 = ConvertTemperature(GetInjectionTemperature(secondOutput, referenceTemperature), unitSystem);
            output.o_PJ2 = ConvertPressure(secondOutput.LiquidInjectionPressure, unitSystem);
            output.o_TE2 = ConvertTemperature(GetEcoTemperature(secondOutput, referenceTemperature), unitSystem);
            output.o_PE2 = ConvertPressure(secondOutput.EcoPressure, unitSystem);
            output.o_TL2 = GetLiquidTemperatureOutput(secondOutput, unitSystem);
            output.o_QS2 = ConvertCapacity(secondOutput.SubcoolerCapacity, unitSystem);
            output.o_TOL2 = ConvertTemperature(secondOutput.OilCoolerOutletTemperature, unitSystem);
            output.o_VOL2 = ConvertOilVolumeFlow(secondOutput.OilVolumeFlow, unitSystem);
        }
    }

    /// <summary>
    /// Falls back to LiquidInjectionTemperature when there is no dew temperature. Otherwise it
    /// returns the dew temperature, or the dew/bubble mean for a Mean reference: for example, dew
    /// 270 and bubble 266 give 268. A null bubble makes the lifted mean null.
    /// </summary>
    private static double? GetInjectionTemperature(
        CompressorSystem.CompressorSystemOutput output,
        ReferenceTemperature referenceTemperature)
    {
        if (output.LiquidInjectionDewTemperature is null)
        {
            return output.LiquidInjectionTemperature;
        }

        if (referenceTemperature == ReferenceTemperature.Mean)
        {
            return (output.LiquidInjectionDewTemperature +
                    output.LiquidInjectionBubbleTemperature) / 2;
        }

        return output.LiquidInjectionDewTemperature;
    }

    /// <summary>
    /// Has no fallback, unlike the injection helper. Under a Mean reference, a null dew or bubble
    /// value yields null.
    /// </summary>
    private static double? GetEcoTemperature(CompressorSystem.CompressorSystemOutput output, ReferenceTemperature referenceTemperature)
    {
        if (referenceTemperature == ReferenceTemperature.Mean)
        {
            return (output.EcoDewTemperature + output.EcoBubbleTemperature) / 2;
        }

        return output.EcoDewTemperature;
    }

    public override double? GetDischargeGasTemperature(
        CompressorSystem.CompressorSystemOutput output,
        CompressorSystem.RefrigerantData refrigerant,
        UnitSystem unitSystem,
        UserMode userMode)
    {
        // The discharge gas temperature is first corrected for the refrigerant code by
        // CSDgtCorrectionHelper and then converted. The user mode plays no part.
        return ConvertTemperature(CSDgtCorrectionHelper.GetCorrectedDgt(output, refrigerant.Code), unitSystem);
    }

    public override double? GetAdditionalCoolingCapacity(
        CompressorSystem.CompressorSystemOutput output, UnitSystem unitSystem)
    {
        // Liquid injection reports the LI cooling capacity and oil cooling reports the oil cooler
        // capacity. Any other mode yields null, which is still handed to ConvertCapacity.
        var q = output.AdditionalCoolingMode switch
        {
            AdditionalCoolingMode.LiquidInjection => output.LICoolingCapacity,
            AdditionalCoolingMode.OilCooling => output.OilCoolerCapacity,
            _ => null
        };

        return ConvertCapacity(q, unitSystem);
    }

    public override double? GetAdditionalCompressorInletMassflow(
        CompressorSystem.CompressorSystemOutput output, UnitSystem unitSystem)
    {
        // Liquid injection mass flow takes precedence when both flows are set. The method returns
        // null only if neither flow is present.
        if (output.LiquidInjectionMassflow is not null)
        {
            return ConvertMassflow(output.LiquidInjectionMassflow, unitSystem);
        }

        if (output.EconomiserMassFlow is not null)
        {
            return ConvertMassflow(output.EconomiserMassFlow, unitSystem);
        }

        return null;
    }

    public override double? GetLiquidTemperatureOutput(CompressorSystem.CompressorSystemOutput output, UnitSystem unitSystem)
    {
        // Temperatur am Ausgang des Subcoolers
        if (output.LiquidTemperatureAfterSubcooler is not null)
        {
            // The subcooler outlet temperature wins only for SI and IP. Any other unit system
            // falls through to the condenser branch below, even when a subcooler value exists.
            if (unitSystem == UnitSystem.SI)
            {
                return UnitConverter.KelvinToCelsius((double)output.LiquidTemperatureAfterSubcooler);
            }

            if (unitSystem == UnitSystem.IP)
            {
                return UnitConverter.KelvinToFahrenheit((double)output.LiquidTemperatureAfterSubcooler);
            }
        }

        // Ansonsten Temperatur am Ausgang des Condensers

        if (unitSystem == UnitSystem.SI)
        {
            // Every non-SI unit system, not just IP, gets the condenser liquid temperature in
            // Fahrenheit.
            return UnitConverter.KelvinToCelsius(output.LiquidTemperatureAfterCondenser);
        }

        // imperial, SI
        return UnitConverter.KelvinToFahrenheit(output.LiquidTemperatureAfterCondenser);
    }

    public override int GetOperatingMode(EcoMode ecoMode, CompressorSystem.CompressorSystemOutput systemOutput)
    {
        // Additional subcooling is reported as ECO whatever the calculated mode is, matching the
        // input mapping that turns i_OP 3 into AdditionalSubcooling.
        return ecoMode == EcoMode.AdditionalSubcooling
            ? (int)OperatingMode.ECO
            : (int)systemOutput.OperatingMode;
    }

    public override bool ShouldShowNormConditions(bool isRefrigerationSystem, int selectedCR, FrequencyInverterType fiType)
    {
        // Norm conditions are shown only for refrigeration systems, and then only at CR 100 or
        // with an internal frequency inverter.
        return isRefrigerationSystem && (selectedCR == 100 || fiType == FrequencyInverterType.INTERNAL);
    }
}
