namespace Tordalio.Selection.Platform.Utils;

/// <summary>
/// Both values are temperature differences. For example, a liquid line at 40 °C gives an auto
/// condenser outlet of 30 °C.
/// </summary>
public static class Economizer
{
    public const double EcoInletSuperHeat = 10;
    // The Auto condenser outlet temperature difference should be
    // 10°C below the liquid line temperature.
    public const double AutoCondenserOutletTemperatureDifference = 10;
}
