/*
 * Converts raw compressor-system results, held in Kelvin, Pascal, watts and kg/s, into API output
 * fields in the caller's unit system. SetModuleSpecificOutputs fills the numbered fields for the
 * first system, and for a second system when that result exists, by calling the per-quantity
 * overrides below. Those overrides choose which source value applies and convert it: liquid
 * injection wins over economiser, and subcooler wins over condenser. SetOperatingMode and
 * ShouldShowNormConditions report a mode code and a display flag rather than a physical quantity.
 */
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.MappingProfiles;
using Tordalio.Selection.Platform.Operator;
using Domain.Models;
using Domain.Utils;

namespace Tordalio.Selection.Platform.CS.Outputs
{
    public class CSOutputMapper : OutputMapperBase
    {
        /// <summary>
        /// Fields ending in 1 come from firstOutput and fields ending in 2 from secondOutput; with
        /// no second output the 2 fields are left as they were. Oil flow and oil cooler temperature
        /// are converted inline. Only UnitSystem.US turns m³/h into US gallons per minute and
        /// Kelvin into Fahrenheit. Any other unit system keeps m³/h unchanged and gives Celsius.
        /// </summary>
        public override void SetModuleSpecificOutputs(
            ApiSystemOutput output,
            CompressorSystemOutput firstOutput,
            CompressorSystemOutput? secondOutput,
            UnitSystem unitSystem
        )
        {
            output.o_QA1 = SetAdditionalCoolingCapacity(firstOutput, unitSystem);
            output.o_ME1 = SetAdditionalCompressorInletMassflow(firstOutput, unitSystem);
            output.o_TJ1 = SetAdditionalCompressorInletDewTemperature(firstOutput, unitSystem);
            output.o_PJ1 = SetAdditionalCompressorInletPressure(firstOutput, unitSystem);
            output.o_PE1 = SetEcoPressure(firstOutput, unitSystem);
            output.o_TL1 = SetLiquidTemperatureOutput(firstOutput, unitSystem);
            output.o_QS1 = SetSubcoolerCapacity(firstOutput, unitSystem);

            if (secondOutput is not null)
            {
                output.o_QA2 = SetAdditionalCoolingCapacity(secondOutput, unitSystem);
                output.o_ME2 = SetAdditionalCompressorInletMassflow(secondOutput, unitSystem);
                output.o_TJ2 = SetAdditionalCompressorInletDewTemperature(secondOutput, unitSystem);
                output.o_PJ2 = SetAdditionalCompressorInletPressure(secondOutput, unitSystem);
                output.o_PE2 = SetEcoPressure(secondOutput, unitSystem);
                output.o_TL2 = SetLiquidTemperatureOutput(secondOutput, unitSystem);
                output.o_QS2 = SetSubcoolerCapacity(secondOutput, unitSystem);
            }

            if (unitSystem == UnitSystem.US)
            {
                output.o_VOL1 = firstOutput.OilVolumeFlow.HasValue ?
                    UnitConverter.CubicMeterPerHourToAmericanGallonPerMinute(firstOutput.OilVolumeFlow.Value)
                    : null;
                output.o_TOL1 = firstOutput.OilCoolerOutletTemperature.HasValue ?
                    UnitConverter.KelvinToFahrenheit(firstOutput.OilCoolerOutletTemperature.Value)
                    : null;
                if (secondOutput is not null)
                {
                    output.o_VOL2 = secondOutput.OilVolumeFlow.HasValue ?
                        UnitConverter.CubicMeterPerHourToAmericanGallonPerMinute(secondOutput.OilVolumeFlow.Value)
                        : null;
                    output.o_TOL2 = secondOutput.OilCoolerOutletTemperature.HasValue ?
                        UnitConverter.KelvinToFahrenheit(secondOutput.OilCoolerOutletTemperature.Value)
                        : null;
                }
            }
            else
            {
                output.o_VOL1 = firstOutput.OilVolumeFlow;
                output.o_TOL1 = firstOutput.OilCoolerOutletTemperature.HasValue ?
                    UnitConverter.KelvinToCelsius(firstOutput.OilCoolerOutletTemperature.Value)
                    : null;
                if (secondOutput is not null)
                {
                    output.o_VOL2 = secondOutput.OilVolumeFlow;
                    output.o_TOL2 = secondOutput.OilCoolerOutletTemperature.HasValue ?
                        UnitConverter.KelvinToCelsius(secondOutput.OilCoolerOutletTemperature.Value)
                        : null;
                }
            }
        }

        /// <summary>
        /// DGTWithoutCooling must be present when liquid injection or oil cooler is active, since
        /// .Value on a null there throws. The refrigerant offset is subtracted in Kelvin before
        /// conversion: R22 at 363.15 K becomes 360.15 K, returned as 87 °C in Metric. Unlisted
        /// refrigerant codes stay unchanged, and any non-Metric unit system yields Fahrenheit.
        /// </summary>
        public override double? SetDischargeGasTemperature(CompressorSystemOutput output, Refrigerant refrigerant, UnitSystem unitSystem, UserMode userMode)
        {
            double value = (output.AdditionalCoolingMode is AdditionalCoolingMode.LiquidInjection or AdditionalCoolingMode.OilCooler)
                ? output.DGTWithoutCooling!.Value
                : output.DGT;

            value = refrigerant.Code switch
            {
                "R22" => value - 3,
                "R404A" => value - 2,
                "R407C" => value - 1,
                _ => value
            };

            return unitSystem is UnitSystem.Metric ? UnitConverter.KelvinToCelsius(value)
                                                    : UnitConverter.KelvinToFahrenheit(value);
        }

        /// <summary>
        /// Only liquid injection and oil cooler modes have a capacity. Any other mode maps to null,
        /// which is converted as 0, so the result is 0 kW or 0 kBtu/h rather than null.
        /// </summary>
        public override double? SetAdditionalCoolingCapacity(CompressorSystemOutput output, UnitSystem unitSystem)
        {
            var capacity = output.AdditionalCoolingMode switch
            {
                AdditionalCoolingMode.LiquidInjection => output.LICoolingCapacity,
                AdditionalCoolingMode.OilCooler => output.OilCoolerCapacity,
                _ => null
            };
            return unitSystem is UnitSystem.Metric ? UnitConverter.WattToKiloWatt(capacity ?? 0)
                                                    : UnitConverter.WattTokBtuPerHour(capacity ?? 0);
        }

        /// <summary>
        /// Liquid injection massflow takes precedence over economiser massflow, and with neither
        /// present the result is null. Any unit system other than Metric gives pounds per hour,
        /// while Metric gives kg/h, so 0.5 kg/s becomes 1800 kg/h.
        /// </summary>
        public override double? SetAdditionalCompressorInletMassflow(CompressorSystemOutput output, UnitSystem unitSystem)
        {
            if (output.LiquidInjectionMassflow is not null)
                return unitSystem is not UnitSystem.Metric ? UnitConverter.KgPerSecondToPoundPerHour(output.LiquidInjectionMassflow!.Value)
                                                    : UnitConverter.KgPerSecondToKgPerHour(output.LiquidInjectionMassflow!.Value);

            if (output.EconomiserMassFlow is not null)
                return unitSystem is not UnitSystem.Metric ? UnitConverter.KgPerSecondToPoundPerHour(output.EconomiserMassFlow!.Value)
                                            : UnitConverter.KgPerSecondToKgPerHour(output.EconomiserMassFlow!.Value);
            return null;
        }

        /// <summary>
        /// Uses the same precedence as the massflow: liquid injection temperature first, then
        /// economiser dew temperature, else null.
        /// </summary>
        public override double? SetAdditionalCompressorInletDewTemperature(CompressorSystemOutput output, UnitSystem unitSystem)
        {
            if (output.LiquidInjectionTemperature is not null)
                return unitSystem is not UnitSystem.Metric ? UnitConverter.KelvinToFahrenheit(output.LiquidInjectionTemperature!.Value)
                                                    : UnitConverter.KelvinToCelsius(output.LiquidInjectionTemperature!.Value); ;

            if (output.EcoDewTemperature is not null)
                return unitSystem is not UnitSystem.Metric ? UnitConverter.KelvinToFahrenheit(output.EcoDewTemperature!.Value)
                                                    : UnitConverter.KelvinToCelsius(output.EcoDewTemperature!.Value);
            return null;
        }

        /// <summary>
        /// Uses liquid injection pressure first, then economiser pressure, else null. Non-Metric
        /// results are in psig and Metric results in bar.
        /// </summary>
        public override double? SetAdditionalCompressorInletPressure(CompressorSystemOutput output, UnitSystem unitSystem)
        {
            if (output.LiquidInjectionPressure is not null)
                return unitSystem is not UnitSystem.Metric ? UnitConverter.PascalToPsig(output.LiquidInjectionPressure!.Value)
                                                    : UnitConverter.PascalToBar(output.LiquidInjectionPressure!.Value);
            if (output.EcoPressure is not null)
                return unitSystem is not UnitSystem.Metric ? UnitConverter.PascalToPsig(output.EcoPressure!.Value)
                                                    : UnitConverter.PascalToBar(output.EcoPressure!.Value);
            return null;
        }

        /// <summary>
        /// Unlike the inlet pressure, this reports only the economiser pressure and is null when it
        /// is absent.
        /// </summary>
        public override double? SetEcoPressure(CompressorSystemOutput output, UnitSystem unitSystem)
        {
            if (output.EcoPressure is null) return null;

            return unitSystem is not UnitSystem.Metric ? UnitConverter.PascalToPsig(output.EcoPressure!.Value)
                                                : UnitConverter.PascalToBar(output.EcoPressure!.Value);
        }

        /// <summary>
        /// Prefers the temperature after the subcooler and falls back to the one after the
        /// condenser. For a unit system that is neither Metric nor US, the subcooler branch returns
        /// nothing and the condenser value comes back in Fahrenheit.
        /// </summary>
        public override double? SetLiquidTemperatureOutput(CompressorSystemOutput output, UnitSystem unitSystem)
        {
            if (output.LiquidTemperatureAfterSubcooler.HasValue)
            {
                var k = output.LiquidTemperatureAfterSubcooler!.Value;

                if (unitSystem == UnitSystem.Metric)
                    return UnitConverter.KelvinToCelsius(k);
                if (unitSystem == UnitSystem.US)
                    return UnitConverter.KelvinToFahrenheit(k);
            }

            return unitSystem == UnitSystem.Metric
                ? UnitConverter.KelvinToCelsius(output.LiquidTemperatureAfterCondenser)
                : UnitConverter.KelvinToFahrenheit(output.LiquidTemperatureAfterCondenser);
        }

        /// <summary>
        /// Null when no subcooler capacity exists; watts become kW for Metric and kBtu/h otherwise.
        /// </summary>
        public override double? SetSubcoolerCapacity(CompressorSystemOutput output, UnitSystem unitSystem)
        {
            if (output.SubcoolerCapacity is null) return null;
            return unitSystem is not UnitSystem.Metric ? UnitConverter.WattTokBtuPerHour(output.SubcoolerCapacity!.Value)
                                                : UnitConverter.WattToKiloWatt(output.SubcoolerCapacity!.Value);
        }

        /// <summary>
        /// A heat pump always reports 2, the same code CSInputMapper turns into Heatpump design
        /// with heating mode, so the value round-trips. Other designs return the numeric value of
        /// the result's OperatingMode.
        /// </summary>
        public override int SetOperatingMode(SystemDesign systemDesign, CompressorSystemOutput systemOutput)
        {
            int operatingMode;

            switch (systemDesign)
            {
                case SystemDesign.Heatpump:
                    operatingMode = 2;
                    break;
                default:
                    operatingMode = (int)systemOutput.OperatingMode;
                    break;
            }

            return operatingMode;
        }

        /// <summary>
        /// True only for a refrigeration system whose selectedCR is exactly 100 or whose inverter
        /// is Speedtronic.
        /// </summary>
        public override bool ShouldShowNormConditions(
            bool isRefrigerationSystem,
            int selectedCR,
            FrequencyInverterType fiType)
        {
            return isRefrigerationSystem && (selectedCR == 100 || fiType == FrequencyInverterType.Speedtronic);
        }
    }
}
