/*
 * Converts between saturation pressures and mean temperatures of a refrigerant using IFluidData
 * functions. The condensing mean is the average of T_B_p and T_D_p at a pressure, while the
 * evaporating mean is interpolated with enthalpies and the condenser outlet state. The
 * Calculate*Pressure methods invert these by bisection between the p_B_T and p_D_T pressures of
 * the target temperature.
 */
using Tordalio.FluidData;
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Domain.Exceptions;

namespace Tordalio.Selection.Platform.Utils;

public class MeanTemperatureConverter
{
    private readonly IFluidData _fluidData;
    private const int MaxBisectionIteration = 100;
    private const double Eps = 0.01;

    public MeanTemperatureConverter(IFluidData fluidData)
    {
        _fluidData = fluidData;
    }


    /// <summary>
    /// Dew temperature (K) of the fluid at a pressure (Pa).
    /// </summary>
    public double GetDewTemperature(double pressure) => _fluidData.T_D_p(pressure);

    public double GetCondensingMeanTemperatureByDewPoint(double temperature)
    {
        // Averages the input temperature with the T_B_p value at the pressure p_D_T gives for it;
        // the variable named bubblePressure holds that T_B_p result.
        var dewPressure = _fluidData.p_D_T(temperature);
        var bubblePressure = _fluidData.T_B_p(dewPressure);
        return (bubblePressure + temperature) / 2.0;
    }

    public double GetEvaporatingMeanTemperatureByDewPoint(double temperature, double condensingPressure,
        double condenserOutletTemperature)
    {
        var dewPressure = _fluidData.p_D_T(temperature);
        var bubblePressure = _fluidData.T_B_p(dewPressure);
        var evaporatorInletEnthalpy = _fluidData.h_B_T(bubblePressure);
        var dewEnthalpy = _fluidData.h_D_T(temperature);

        var v = _fluidData.v_L_Tp(condenserOutletTemperature, condensingPressure);
        var condenserOutletEnthalpy = _fluidData.h_L_Tv(condenserOutletTemperature, v);

        // Treats temperature as linear in enthalpy between the two ends and steps back half the
        // enthalpy span from condenser outlet to dew; for example, 270 - (270 - 265) / (400 - 250)
        // × (400 - 250) / 2 = 267.5.
        return temperature -
               (temperature - bubblePressure)
               / (dewEnthalpy - evaporatorInletEnthalpy)
               * (dewEnthalpy - condenserOutletEnthalpy) / 2;
    }

    public double CalculateCondensingPressure(double meanTc)
    {
        Func<double, double> getMeanTemp = GetCondensingMeanTemperatureByPressure;
        return CalculatePressure(meanTc, getMeanTemp);
    }

    public double CalculateEvaporatingPressure(double meanT0, double condensingPressure,
        double condenserOutletTemperature)
    {
        Func<double, double> getMeanTemp = Getter;

        return CalculatePressure(meanT0, getMeanTemp);

        // The local function captures condensing pressure and outlet temperature, so the bisection
        // only varies the evaporating pressure.
        double Getter(double pressure)
        {
            return GetEvaporatingMeanTemperatureByPressure(pressure, condensingPressure, condenserOutletTemperature);
        }
    }

    private double CalculatePressure(double userSelectedMeanTemperature, Func<double, double> getMeanTemperatureByPressure)
    {
        var bubblePressure = _fluidData.p_B_T(userSelectedMeanTemperature);
        var dewPressure = _fluidData.p_D_T(userSelectedMeanTemperature);

        // Equal end pressures leave no interval to search, so that pressure is returned at once.
        if (bubblePressure.Equals(dewPressure))
            return bubblePressure;

        var result = 0.0;

        // Runs at most 101 passes, each calling the mean-temperature function three times. The
        // last pass always breaks, so result is always set unless the check throws.
        for (var i = 0; i <= MaxBisectionIteration; i++)
        {
            var deltaDewTemperature = userSelectedMeanTemperature - getMeanTemperatureByPressure(dewPressure);
            var deltaBubbleTemperature = userSelectedMeanTemperature - getMeanTemperatureByPressure(bubblePressure);
            var midPressure = (bubblePressure + dewPressure) / 2.0;
            var deltaMidTemperature = userSelectedMeanTemperature - getMeanTemperatureByPressure(midPressure);

            // An end whose delta is exactly zero still passes; if both deltas lie strictly on the
            // same side, UnhandledError is thrown.
            if (!IsFindingPressurePossible(deltaDewTemperature, deltaBubbleTemperature))
            {
                throw new UnhandledError("Can not find pressure based on User Selected Mean Temperature");
            }

            // Eps is in the pressure units of IFluidData; a span of 100000 ends after 24 halvings,
            // at about 0.006.
            if (i == MaxBisectionIteration || Math.Abs(bubblePressure - dewPressure) < Eps)
            {
                result = (bubblePressure + dewPressure) / 2;
                break;
            }

            // A positive delta means the mean at midPressure is below the target, so the midpoint
            // replaces dewPressure. This stays valid only while the delta is positive at
            // dewPressure and negative at bubblePressure; otherwise the next pass throws. For
            // example, bubble 1.2e6 and dew 1.0e6 with a positive delta at 1.1e6 narrow to 1.1e6
            // to 1.2e6.
            if (deltaMidTemperature > 0)
            {
                dewPressure = midPressure;
            }
            else
            {
                bubblePressure = midPressure;
            }
        }

        return result;
    }

    private static bool IsFindingPressurePossible(double dewTemperatureDelta, double bubbleTemperatureDelta)
    {
        return !(dewTemperatureDelta > 0 && bubbleTemperatureDelta > 0) &&
               !(dewTemperatureDelta < 0 && bubbleTemperatureDelta < 0);
    }

    private double GetCondensingMeanTemperatureByPressure(double pressure)
    {
        var condenserEvaporatorTemp = _fluidData.T_B_p(pressure);
        var dewTemp = _fluidData.T_D_p(pressure);

        return (condenserEvaporatorTemp + dewTemp) / 2;
    }

    private double GetEvaporatingMeanTemperatureByPressure(double evaporatingPressure, double condensingPressure,
        double condenserOutletTemperature)
    {
        var evaporatorInletTemperature = _fluidData.T_B_p(evaporatingPressure);
        var dewTemperature = _fluidData.T_D_p(evaporatingPressure);

        var evaporatorInletEnthalpy = _fluidData.h_B_T(evaporatorInletTemperature);
        var dewEnthalpy = _fluidData.h_D_T(dewTemperature);

        var v = _fluidData.v_L_Tp(condenserOutletTemperature, condensingPressure);
        var condenserOutletEnthalpy = _fluidData.h_L_Tv(condenserOutletTemperature, v);

        return dewTemperature -
               (dewTemperature - evaporatorInletTemperature)
               / (dewEnthalpy - evaporatorInletEnthalpy)
               * (dewEnthalpy - condenserOutletEnthalpy) / 2;
    }
}
