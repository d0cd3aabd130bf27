/*
 * Sets the superheat and subcooling settings of the rating conditions from the unit system and
 * from whether the refrigerant string equals "R744". SI and IP pick the same modes and differ only
 * in converting Fahrenheit values. Any other unit system leaves the inherited settings untouched.
 */
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Domain.Models;
using Domain.Utils;

namespace Tordalio.Selection.Platform.VELVORA
{
    /// <summary>
    /// Standard rating conditions for VELVORA. R744 uses a plain superheat difference; other
    /// refrigerants use a useful-superheat setting. Subcooling is always zero.
    /// </summary>
    public record VELVORANormConditions : OperatingConditions
    {
        public VELVORANormConditions(UnitSystem unitSystem, string refrigerant)
        {
            switch (unitSystem)
            {
                case UnitSystem.SI:
                    if (refrigerant == "R744")
                    {
                        SINormConditionsCO2();
                    }
                    else
                    {
                        SINormConditions();
                    }
                    break;
                case UnitSystem.IP:
                    if (refrigerant == "R744")
                    {
                        IPNormConditionsCO2();
                    }
                    else
                    {
                        IPNormConditions();
                    }
                    break;
                default:
                    break;
            }
        }

        private void SINormConditions()
        {
            // The 20 is an inlet temperature in Celsius, which CalculateCompressorInletTemperature
            // turns into 293.15 K. Zero Subcooling puts the condenser outlet at the bubble
            // temperature.
            SuperheatMode = SuperheatMode.CompressorInletTemperature;
            SuperheatModeTemperature = 20.0;
            SubcoolingMode = SubcoolingMode.Subcooling;
            SubcoolingModeTemperature = 0.0;
        }

        private void SINormConditionsCO2()
        {
            SuperheatMode = SuperheatMode.Superheat;
            SuperheatModeTemperature = 10.0;
            SubcoolingMode = SubcoolingMode.Subcooling;
            SubcoolingModeTemperature = 0.0;
        }

        private void IPNormConditions()
        {
            SuperheatMode = SuperheatMode.CompressorInletTemperature;
            // Converted to Celsius, about 18.3, since this setting is held in Celsius in either
            // unit system.
            SuperheatModeTemperature = UnitConverter.FahrenheitToCelsius(65);
            SubcoolingMode = SubcoolingMode.Subcooling;
            SubcoolingModeTemperature = 0.0;
        }

        private void IPNormConditionsCO2()
        {
            SuperheatMode = SuperheatMode.Superheat;
            // This is a difference, so it uses the difference conversion (20 °F is about 11.1 K)
            // rather than an absolute one.
            SuperheatModeTemperature = UnitConverter.FahrenheitToKelvinDifference(20);
            SubcoolingMode = SubcoolingMode.Subcooling;
            SubcoolingModeTemperature = 0.0;
        }
    }
}
