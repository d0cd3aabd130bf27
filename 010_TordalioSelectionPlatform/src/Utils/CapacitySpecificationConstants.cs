namespace Tordalio.Selection.Platform.Utils;

/// <summary>
/// The offset is a fraction of capacity. For example, an inverter maximum of 200 kW gives a target
/// of 190 kW.
/// </summary>
public static class CapacitySpecificationConstants
{
    // target operating point FrequencyInverterCapacityTargetOffset  percentage to InverterMax capacity
    public const double FrequencyInverterCapacityTargetOffset = 0.95;

    // Default fiFrequncy value that will be used in Display & BNP ViewModel
    public const int DefaultFiFrequncy = 50;
}
