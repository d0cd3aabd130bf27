using Domain.Models.BriroLixEntities.ProductCoefficients;
using Domain.Utils;

namespace Tordalio.Selection.Platform.CS.OilFlow;

/// <summary>
/// Berechnet den Ölvolumenstrom aus der Druckdifferenz und den Produktkoeffizienten F und B
/// der jeweiligen Kapazitätsregelung:
/// <code>
///  f = F * Wurzel((Pc - Pe) [bar] - B)
/// </code>
///
/// Ist der Radikand kleiner 0, so ist die Formel ungültig.
/// </summary>
public static class OilVolumeFlowCalculator
{
    // Aufschlag auf die Tc, unterhalb dessen die Ölkühler-Austrittstemperatur eine Neuberechnung mit Fremdkühlung zulässt.
    private const double ExternalCoolingTcOffsetKelvin = 10;

    /// <summary>
    /// Returns 0 when no coefficient row matches the exact capacity regulation. A negative radicand
    /// makes Math.Sqrt return NaN.
    /// </summary>
    public static double Calculate(
        int capacityRegulation,
        IEnumerable<OilVolumeFlowCoefficient> dbCoefficients,
        double evaporatingPressurePa,
        double condensingPressurePa)
    {
        var coefficient = dbCoefficients.FirstOrDefault(x => x.CapacityRegulation == capacityRegulation);

        if (coefficient is not null)
        {
            return Formula(evaporatingPressurePa, condensingPressurePa, coefficient.F, coefficient.B);
        }

        return 0;
    }

    /// <summary>
    /// Berechnet den Ölvolumenstrom mit den Fremdkühlungs-Koeffizienten neu, sofern diese von den
    /// normalen Koeffizienten abweichen und die Ölkühler-Austrittstemperatur unterhalb von Tc + 10 K liegt.
    /// Andernfalls wird null zurückgegeben.
    /// </summary>
    public static double? TryRecalculateForExternalOilCooling(
        int capacityRegulation,
        IEnumerable<OilVolumeFlowCoefficient> dbCoefficients,
        double evaporatingPressurePa,
        double condensingPressurePa,
        double oilCoolerOutletTemperatureKelvin,
        double userTcKelvin)
    {
        var coefficient = dbCoefficients.FirstOrDefault(x => x.CapacityRegulation == capacityRegulation);

        // Identical external-cooling coefficients would give the same result as the normal
        // calculation, so null is returned instead.
        if (coefficient is null
            || (coefficient.F == coefficient.FExternalCooling && coefficient.B == coefficient.BExternalCooling))
        {
            return null;
        }

        // The limit is strict: an outlet temperature of exactly Tc + 10 K returns null.
        if (oilCoolerOutletTemperatureKelvin >= userTcKelvin + ExternalCoolingTcOffsetKelvin)
        {
            return null;
        }

        return Formula(
            evaporatingPressurePa,
            condensingPressurePa,
            coefficient.FExternalCooling,
            coefficient.BExternalCooling);
    }

    /// <summary>
    /// B is subtracted after the pressure difference is converted to bar. Example: Pc 12 bar, Pe 2
    /// bar, B = 1 and F = 3 give 3 * sqrt(9) = 9.
    /// </summary>
    private static double Formula(double evaporatingPressurePa, double condensingPressurePa, double f, double b)
    {
        return f * Math.Sqrt((UnitConverter.PascalToBar(condensingPressurePa - evaporatingPressurePa)) - b);
    }
}
