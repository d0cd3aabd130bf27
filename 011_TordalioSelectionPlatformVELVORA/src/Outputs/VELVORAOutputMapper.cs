/*
 * Fills the VELVORA-specific fields of the API output from one or two compressor system outputs.
 * It applies a discharge-temperature cutoff for non-OEM users and reports no value for additional
 * cooling capacity, inlet mass flow and liquid temperature. It also passes the operating mode
 * through and decides when norm conditions are shown.
 */
using Domain.Results;
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.Operator;
using Tordalio.Selection.Platform.MappingProfiles;
using Tordalio.Selection.Platform.Utils;
using Domain;
using Domain.Models;
using Domain.Utils;

namespace Tordalio.Selection.Platform.VELVORA.Outputs;

/// <summary>
/// Class responsible for mapping CompressorSystemOutput objects to VELVORA-specific ModuleOutput objects.
/// </summary>
public class VELVORAOutputMapper: OutputMapperBase
{
    /// <inheritdoc />
    public override void SetModuleSpecificOutputs(ApiSystemOutput output, CompressorSystemOutput firstOutput,
        CompressorSystemOutput? secondOutput, UnitSystem unitSystem,
        ReferenceTemperature referenceTemperature)
    {
        // Missing min/max frequency or optimum high pressure become 0, while the frequency is
        // copied as is.
        output.o_FCFmin1 = firstOutput.MinFrequency ?? 0;
        output.o_FCFmax1 = firstOutput.MaxFrequency ?? 0;
        output.o_PC1 = ConvertPressure(firstOutput.OptimumHighPressure, unitSystem) ?? 0;
        output.o_FCF1 = firstOutput.Frequency;
        
        // Second-slot fields are written only when a second output exists. Otherwise they keep
        // whatever the output already holds.
        if (secondOutput is not null)
        {
            output.o_FCFmin2 = secondOutput.MinFrequency ?? 0;
            output.o_FCFmax2 = secondOutput.MaxFrequency ?? 0;
            output.o_PC2 = ConvertPressure(secondOutput.OptimumHighPressure, unitSystem) ?? 0;
            output.o_FCF2 = secondOutput.Frequency;
        }
    }
    
    /// <inheritdoc />
    public override double? GetDischargeGasTemperature(CompressorSystemOutput output, RefrigerantData refrigerant, UnitSystem unitSystem,
        UserMode userMode)
    {
        // OEM users always get the temperature. Other users get null once the Celsius value
        // exceeds the limit, which is the CO2 limit for CO2 and the standard limit otherwise.
        if (userMode != UserMode.OEM)
        {
            if (!refrigerant.IsRefrigerantCO2 && output.DGT.KelvinToCelsius() > MaxDischargeTemperature.VELVORAStandard)
            {
                return null;
            }
            if (refrigerant.IsRefrigerantCO2 && output.DGT.KelvinToCelsius() > MaxDischargeTemperature.VELVORAForCO2)
            {
                return null;
            }
        }
        
        // The comparison above uses Celsius, while the returned value is converted from the stored
        // DGT into the requested unit system.
        return ConvertTemperature(output.DGT, unitSystem);
    }
    
    /// <inheritdoc />
    public override double? GetAdditionalCoolingCapacity(CompressorSystemOutput output, UnitSystem unitSystem)
    {
        // These three values are not produced for this product line.
        return null;
    }
    
    /// <inheritdoc />
    public override double? GetAdditionalCompressorInletMassflow(CompressorSystemOutput output, UnitSystem unitSystem)
    {
        return null;
    }
    
    /// <inheritdoc />
    public override double? GetLiquidTemperatureOutput(CompressorSystemOutput output, UnitSystem unitSystem)
    {
        return null;
    }

    /// <inheritdoc />
    public override int GetOperatingMode(EcoMode ecoMode, CompressorSystemOutput systemOutput)
    {
        // ecoMode is ignored, and the numeric value of the system output's own mode is returned.
        return (int)systemOutput.OperatingMode;
    }

    /// <inheritdoc />
    public override bool ShouldShowNormConditions(bool isRefrigerationSystem, int selectedCR, FrequencyInverterType fiType)
    {
        // Shown only for refrigeration systems at selectedCR 100. The inverter type plays no part.
        return isRefrigerationSystem && (selectedCR == 100);
    }
}
