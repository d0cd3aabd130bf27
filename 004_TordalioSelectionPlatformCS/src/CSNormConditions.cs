using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Domain.Models;

namespace Tordalio.Selection.Platform.CS {
    /// <summary>
    /// Standard superheat and subcooling for a unit system and eco mode. IP values are given in °F
    /// and converted as temperature differences. Any EcoMode other than None selects the eco set. A
    /// unit system other than SI or IP leaves every base value unset.
    /// </summary>
    public record CSNormConditions : OperatingConditions {
        public CSNormConditions ( UnitSystem unitSystem, EcoMode ecoMode ) {
            switch ( unitSystem ) {
                case UnitSystem.SI:
                    switch ( ecoMode ) {
                        case EcoMode.None:
                            SINormConditions ();
                            break;

                        default:
                            SIEcoNormConditions ();
                            break;
                    }
                    break;

                case UnitSystem.IP:
                    switch ( ecoMode ) {
                        case EcoMode.None:
                            IPNormConditions ();
                            break;

                        default:
                            IPEcoNormConditions ();
                            break;
                    }
                    break;
            }
        }

        private void SINormConditions () {
            SuperheatMode = SuperheatMode.Undefined;
            SuperheatModeTemperature = 10;
            SubcoolingMode = SubcoolingMode.Undefined;
            SubcoolingModeTemperature = 0;
        }

        private void IPNormConditions () {
            SuperheatMode = SuperheatMode.Undefined;
            // 20 °F difference is about 11.1 K, close to the 10 K used for SI.
            SuperheatModeTemperature = Domain.Utils.UnitConverter.FahrenheitToKelvinDifference ( 20 );
            SubcoolingMode = SubcoolingMode.Undefined;
            SubcoolingModeTemperature = Domain.Utils.UnitConverter.FahrenheitToKelvinDifference ( 15 );
        }

        private void SIEcoNormConditions () {
            SuperheatMode = SuperheatMode.Undefined;
            SuperheatModeTemperature = 10;
            SubcoolingMode = SubcoolingMode.Undefined;
            SubcoolingModeTemperature = 0;
            // Every eco set forces EcoMode.Standard, whatever non-None mode was passed in.
            EcoMode = Domain.Models.EcoMode.Standard;
            SubcoolerModeTemperature = 5;
        }

        private void IPEcoNormConditions () {
            SuperheatMode = SuperheatMode.Undefined;
            SuperheatModeTemperature = Domain.Utils.UnitConverter.FahrenheitToKelvinDifference ( 20 );
            SubcoolingMode = SubcoolingMode.Undefined;
            // IP with an economizer uses no subcooling, unlike the 15 °F in IP without one.
            SubcoolingModeTemperature = 0;
            EcoMode = Domain.Models.EcoMode.Standard;
            SubcoolerModeTemperature = Domain.Utils.UnitConverter.FahrenheitToKelvinDifference ( 10 );
        }
    }
}
