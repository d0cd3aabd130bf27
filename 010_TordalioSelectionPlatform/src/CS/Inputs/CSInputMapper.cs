/*
 * Turns the compressor-system form inputs into an API input. The shared base mapping runs first,
 * and its result is wrapped in a CSApiInput. A with-expression then overrides the system
 * configuration, operating conditions and frequency inverter settings from the CS-specific fields.
 * User-unit temperatures are converted here: the maximum outlet temperature goes to Kelvin and the
 * subcooler temperature to Celsius.
 */
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.Inputs;
using Tordalio.Selection.Platform.MappingProfiles;
using Domain.Models;
using Domain.Utils;

namespace Tordalio.Selection.Platform.CS.Inputs
{
    public class CSInputMapper : InputMapperBase, IInputMapper<CSInputsDto, CSApiInput>
    {
        public CSApiInput MapToAPIinput(CSInputsDto inputs)
        {
            var baseInputs = base.MapToAPIinput(inputs);
            // The with-expression below reads csInput.ElectricGrid.Frequency from this instance,
            // because the right-hand side is evaluated before csInput is reassigned. An i_OP of 2
            // selects heat pump design, heating mode and an EcoMode cast from i_TM. An i_OP of 3
            // forces HighTemperatureOn. Any other value is cast directly to OperatingMode, with
            // eco disabled.
            var csInput = new CSApiInput(baseInputs);

            // Start order do not reorder
            csInput = csInput with
            {
                SystemConfig = baseInputs.SystemConfig with
                {
                    SystemDesign = inputs.i_OP is 2
                        ? SystemDesign.Heatpump
                        : SystemDesign.Default,
                    OperatingMode = inputs.i_OP is 2
                        ? OperatingMode.Heating
                        : (OperatingMode)inputs.i_OP
                },

                OperatingConditions = baseInputs.OperatingConditions with
                {
                    AdditionalCoolingMode = (AdditionalCoolingMode)inputs.i_TOC,
                    MaxOutletTemperature = (baseInputs.Settings.UnitSystem == UnitSystem.Metric)
                        ? UnitConverter.CelsiusToKelvin(inputs.i_TOL)
                        : UnitConverter.FahrenheitToKelvin(inputs.i_TOL),
                    SubcoolerModeTemperature = (baseInputs.Settings.UnitSystem == UnitSystem.Metric)
                        ? inputs.i_TLC
                        : UnitConverter.FahrenheitToCelsius(inputs.i_TLC),
                    EcoMode = inputs.i_OP switch
                    {
                        2 => (EcoMode)inputs.i_TM,
                        3 => EcoMode.HighTemperatureOn,
                        _ => EcoMode.Disabled
                    }
                },

                FrequencyInverterConfig = new FrequencyInverterConfig()
                {
                    Type = (FrequencyInverterType)inputs.i_FI,
                    Frequency = csInput.ElectricGrid.Frequency
                }
            };
            // End order do not reorder

            return csInput;
        }
    }

    public record CSInputsDto : InputsDto
    {
        /// <summary>
        /// Cast to EcoMode only when i_OP is 2; otherwise ignored.
        /// </summary>
        public int i_TM { get; set; }
        /// <summary>
        /// Taken as Celsius for Metric and as Fahrenheit otherwise, so 50 in US units becomes 10
        /// °C.
        /// </summary>
        public double i_TLC { get; set; }
        public int i_TOC { get; set; }
        /// <summary>
        /// Converted to Kelvin, so 212 in US units gives 373.15 K.
        /// </summary>
        public double i_TOL { get; set; }
    }
}
