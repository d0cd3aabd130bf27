/*
 * Discharge temperature ceilings, standard and CO2, plus an offset for additional cooling.
 */
namespace Tordalio.Selection.Platform.Utils;

public static class MaxDischargeTemperature
{
    public const double VELVORAStandard = 140;
    public const double VELVORAForCO2 = 160;
    public const double CSAdditionalCoolingOffset = 0.5;
}
