/*
 * Turns the CS input DTO into a CSApiInput by running the shared base mapping, wrapping its
 * result, and then overlaying CS-only fields with non-destructive `with` copies. The raw i_OP,
 * i_TM, i_TOC, i_FI, i_TOL and i_TLC codes become the operating mode, eco mode, additional cooling
 * mode, frequency inverter settings and converted temperatures. GetSeries maps the numeric series
 * code, together with the inverter flag, to a Series.
 */
using Tordalio.Selection.Platform.Abstractions.MappingProfiles;
using Tordalio.Selection.Platform.Abstractions.Inputs;
using Tordalio.Selection.Platform.MappingProfiles;
using Domain;
using Domain.Models;
using Domain.Utils;

namespace Tordalio.Selection.Platform.CS.Inputs;

public class CSInputMapper : InputMapperBase, IInputMapper<CSInputsDto, CSApiInput>
{
    public CSApiInput MapToAPIinput(CSInputsDto inputs)
    {
        var apiInput = base.MapToAPIinput(inputs);
        var csInput = new CSApiInput(apiInput);
        // An i_OP value of 3 is folded into ECO. Any other value is cast straight to
        // OperatingMode, so 2 stays (OperatingMode)2.
        var operatingMode = inputs.i_OP == 3 ? OperatingMode.ECO : (OperatingMode)inputs.i_OP;

        // Only i_OP 2 takes the eco mode from i_TM. An i_OP of 3 forces AdditionalSubcooling, and
        // every other value disables eco.
        var ecoMode = inputs.i_OP switch
        {
            2 => (EcoMode)inputs.i_TM,
            3 => EcoMode.AdditionalSubcooling,
            _ => EcoMode.Disabled,
        };

        // In capacity-specification mode, CapacityRegulation is pinned to 100 below; otherwise the
        // base-mapped value is kept.
        var isCapacityRequestMode = csInput.CalculationConfig.CalculationMode == CalculationMode.CapacitySpecification;
        // i_TOL is read as °C in SI and as °F otherwise, and becomes Kelvin either way. In SI,
        // i_TLC passes through unchanged. In other unit systems it becomes a Kelvin difference for
        // DeltaTSubcoolerOutTDewEco and a Celsius value for every other eco mode.
        return csInput with
        {
            SystemConfig = apiInput.SystemConfig with
            {
                OperatingMode = operatingMode
            },
            CompressorData = csInput.CompressorData with
            {
                CapacityRegulation = isCapacityRequestMode ? 100 : csInput.CompressorData.CapacityRegulation
            },
            OperatingConditions = apiInput.OperatingConditions with
            {
                AdditionalCoolingMode = (AdditionalCoolingMode)inputs.i_TOC,
                MaxOutletTemperature = apiInput.Settings.UnitSystem == UnitSystem.SI
                    ? UnitConverter.CelsiusToKelvin(inputs.i_TOL)
                    : UnitConverter.FahrenheitToKelvin(inputs.i_TOL),
                SubcoolerModeTemperature = apiInput.Settings.UnitSystem == UnitSystem.SI
                    ? inputs.i_TLC
                    : ecoMode == EcoMode.DeltaTSubcoolerOutTDewEco
                        ? UnitConverter.FahrenheitToKelvinDifference(inputs.i_TLC)
                        : UnitConverter.FahrenheitToCelsius(inputs.i_TLC),
                EcoMode = ecoMode
            },
            FrequencyInverterConfig = new()
            {
                Type = (FrequencyInverterType)inputs.i_FI,
                Frequency = (double)csInput.ElectricGrid.Frequency.HzToInt()
            },
        };
    }

    protected override Series GetSeries(InputsDto src, Flags flags)
    {
        // Codes 1 and 2 split on whether i_FI is 1, so code 1 with i_FI 1 gives XPKVFI. Codes 4,
        // 8192 and 16384 map directly, and any other code throws.
        return src.i_Serie switch
        {
            1 => src.i_FI == 1 ? Series.XPKVFI : Series.XPK,
            2 => src.i_FI == 1 ? Series.GSTVFI : Series.GST,
            4 => Series.MT,
            8192 => Series.MTZDKW,
            16384 => Series.EH1000,
            _ => throw new Exception($"The provided series value {src.i_Serie} is not valid for the CS module.")
        };
    }
}
