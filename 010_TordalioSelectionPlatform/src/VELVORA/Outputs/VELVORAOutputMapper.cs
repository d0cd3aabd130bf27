/*
 * Maps module results to output DTOs and applies module-specific display rules. These cover the
 * frequency range and optimum high pressure per compressor, limits on the discharge gas
 * temperature shown, and when norm conditions appear.
 */
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.VELVORA.TechData;
using Tordalio.Selection.Platform.MappingProfiles;
using Tordalio.Selection.Platform.Operator;
using Tordalio.Selection.Platform.Utils;
using Domain.Models;
using Domain.Utils;

namespace Tordalio.Selection.Platform.VELVORA.Outputs;

public class VELVORAOutputMapper : OutputMapperBase
{
    public static VELVORATechDataOutputDto MapVELVORATechDataOutput(VELVORATechDataOutput velvoraTechDataOutput)
    {
        // A tandem product is reported with multiplier 2, otherwise 1; the maximum power
        // consumption is narrowed to float.
        return new VELVORATechDataOutputDto()
        {
            result = velvoraTechDataOutput.ErrorCode,
            o_Mult = velvoraTechDataOutput.IsProductTandem ? 2 : 1,
            o_PC = (float)velvoraTechDataOutput.MaxPowerConsumption
        };
    }

    public override void SetModuleSpecificOutputs(ApiSystemOutput output, CompressorSystemOutput firstOutput, CompressorSystemOutput? secondOutput, UnitSystem unitSystem)
    {
        // A missing minimum or maximum frequency is written as 0; second-compressor fields are set
        // only when a second output exists.
        output.o_FCFmin1 = firstOutput.MinFrequency ?? default;
        output.o_FCFmax1 = firstOutput.MaxFrequency ?? default;
        output.o_PC1 = firstOutput.OptimumHighPressure;
        output.o_FCF1 = firstOutput.Frequency;

        if (secondOutput is not null)
        {
            output.o_FCFmin2 = secondOutput.MinFrequency ?? default;
            output.o_FCFmax2 = secondOutput.MaxFrequency ?? default;
            output.o_PC2 = secondOutput.OptimumHighPressure;
            output.o_FCF2 = secondOutput.Frequency;
        }
    }

    public override double? SetDischargeGasTemperature(CompressorSystemOutput output, Refrigerant refrigerant, UnitSystem unitSystem, UserMode userMode)
    {
        // Outside Laptop mode, the temperature is hidden above 140 °C, or above 160 °C for CO2.
        // Example: 420 K is 146.85 °C, hidden for other refrigerants but shown for CO2.
        if (userMode != UserMode.Laptop)
        {
            if (!refrigerant.IsRefrigerantCO2 && UnitConverter.KelvinToCelsius(output.DGT) > 140)
            {
                return null;
            }
            else if (refrigerant.IsRefrigerantCO2 && UnitConverter.KelvinToCelsius(output.DGT) > 160)
            {
                return null;
            }
        }

        // The stored temperature is in Kelvin and is converted to Celsius or Fahrenheit by unit
        // system.
        return unitSystem == UnitSystem.Metric ? UnitConverter.KelvinToCelsius(output.DGT) : UnitConverter.KelvinToFahrenheit(output.DGT);
    }

    public override bool ShouldShowNormConditions(bool isRefrigerationSystem, int selectedCR, FrequencyInverterType fiType)
    {
        // fiType does not affect the result.
        return isRefrigerationSystem && selectedCR == 100;
    }
}
