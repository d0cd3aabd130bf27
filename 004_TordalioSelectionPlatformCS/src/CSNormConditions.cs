/*
 * Builds the module's default superheat, subcooling and economizer conditions as an
 * OperatingConditions record, choosing one of four presets from the unit system and eco mode. For
 * IP, the presets are given as Fahrenheit temperature differences and converted to Kelvin
 * differences. As a result, the stored values are Kelvin-based differences whichever unit system
 * is chosen.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Domain.Models;

namespace Tordalio.Selection.Platform.CS {
    public record CSNormConditions : OperatingConditions {
        /// <summary>
        /// Any eco mode other than Disabled takes the eco preset. A unit system other than SI or IP
        /// matches no case and leaves every property at its base-record value.
        /// </summary>
        public CSNormConditions ( UnitSystem unitSystem, EcoMode ecoMode ) {
            switch ( unitSystem ) {
                case UnitSystem.SI:
                    switch ( ecoMode ) {
                        case EcoMode.Disabled:
                            SINormConditions ();
                            break;

                        default:
                            SIEcoNormConditions ();
                            break;
                    }
                    break;

                case UnitSystem.IP:
                    switch ( ecoMode ) {
                        case EcoMode.Disabled:
                            IPNormConditions ();
                            break;

                        default:
                            IPEcoNormConditions ();
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// SI without eco: 10 K superheat and zero subcooling.
        /// </summary>
        private void SINormConditions () {
            SuperheatMode = SuperheatMode.Superheat;
            SuperheatModeTemperature = 10;
            SubcoolingMode = SubcoolingMode.Subcooling;
            SubcoolingModeTemperature = 0;
        }

        /// <summary>
        /// IP without eco: 20 °F superheat, which is about 11.1 K as a difference, and 15 °F
        /// subcooling, about 8.3 K.
        /// </summary>
        private void IPNormConditions () {
            SuperheatMode = SuperheatMode.Superheat;
            SuperheatModeTemperature = Domain.Utils.UnitConverter.FahrenheitToKelvinDifference ( 20 );
            SubcoolingMode = SubcoolingMode.Subcooling;
            SubcoolingModeTemperature = Domain.Utils.UnitConverter.FahrenheitToKelvinDifference ( 15 );
        }

        private void SIEcoNormConditions () {
            SuperheatMode = SuperheatMode.Superheat;
            SuperheatModeTemperature = 10;
            SubcoolingMode = SubcoolingMode.Subcooling;
            SubcoolingModeTemperature = 0;
            // The eco mode is forced to DeltaTSubcoolerOutTDewEco whatever non-disabled mode was
            // passed into the constructor.
            EcoMode = Domain.Models.EcoMode.DeltaTSubcoolerOutTDewEco;
            SubcoolerModeTemperature = 5;
        }

        private void IPEcoNormConditions () {
            SuperheatMode = SuperheatMode.Superheat;
            SuperheatModeTemperature = Domain.Utils.UnitConverter.FahrenheitToKelvinDifference ( 20 );
            SubcoolingMode = SubcoolingMode.Subcooling;
            // IP with eco sets subcooling to zero, unlike the 15 °F of the IP preset without eco,
            // and puts 10 °F (about 5.6 K) on the subcooler instead.
            SubcoolingModeTemperature = 0;
            EcoMode = Domain.Models.EcoMode.DeltaTSubcoolerOutTDewEco;
            SubcoolerModeTemperature = Domain.Utils.UnitConverter.FahrenheitToKelvinDifference ( 10 );
        }
    }
}
