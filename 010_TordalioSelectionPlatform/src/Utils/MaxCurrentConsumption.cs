/*
 * Safety factors on maximum current consumption; CO2 gets its own factor, 0.95 instead of 0.9.
 */
namespace Tordalio.Selection.Platform.Utils;

public static class MaxCurrentConsumption
{
    public const double SafetyFactor = 0.9;
    public const double SafetyFactorForCO2 = 0.95;
}
