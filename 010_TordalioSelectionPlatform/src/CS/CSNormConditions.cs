/*
 * Sets the CS module's default superheat and subcooling for each unit system. SI uses 10 K
 * superheat on evaporation and no subcooling on condensation. IP uses 20 °F superheat and 15 °F
 * subcooling, both converted to Kelvin differences.
 */
using Domain.Models;
using Domain.Utils;

namespace Tordalio.Selection.Platform.CS;

public record CSNormConditions : CompressorSystem.OperatingConditions
{
    public CSNormConditions(UnitSystem unitSystem)
    {
        // Any unit system other than SI or IP leaves the inherited values untouched.
        switch (unitSystem)
        {
            case UnitSystem.SI:
                SINormConditions();
                break;
            case UnitSystem.IP:
                IPNormConditions();
                break;
        }
    }

    void SINormConditions()
    {
        SuperheatMode = SuperheatMode.Evaporation;
        SuperheatModeTemperature = 10.0;
        SubcoolingMode = SubcoolingMode.Condensation;
        SubcoolingModeTemperature = 0.0;
    }

    void IPNormConditions()
    {
        SuperheatMode = SuperheatMode.Evaporation;
        SuperheatModeTemperature = UnitConverter.FahrenheitToKelvinDifference(20.0);
        SubcoolingMode = SubcoolingMode.Condensation;
        SubcoolingModeTemperature = UnitConverter.FahrenheitToKelvinDifference(15.0);
    }
}
