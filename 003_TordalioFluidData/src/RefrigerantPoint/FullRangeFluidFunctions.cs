/*
 * Implements IFluidFunctions mostly by passing each lookup unchanged to one injected IFluidData
 * instance, which is also handed to the base class. Superheating is worked out locally as a plain
 * temperature difference.
 */
using Tordalio.Selection.Platform.Abstractions.FluidData;

namespace Tordalio.FluidData.RefrigerantPoint;
public class FullRangeFluidFunctions : BaseFluidFunctions, IFluidFunctions
{
    private readonly IFluidData _fluidData;

    public FullRangeFluidFunctions(IFluidData fluidData) : base(fluidData)
    {
        // Keeps a reference to the same instance passed to the base constructor.
        _fluidData = fluidData;
    }

    /// <summary>
    /// Arguments are passed on in their declared order with no unit conversion or range check.
    /// </summary>
    public double GetTemperatureByEnthalpyAndPressure(double enthalpy, double pressure)
    {
        return _fluidData.T_hp(enthalpy, pressure);
    }

    public double GetTemperatureByPressureAndEntropy(double pressure, double entropy)
    {
        return _fluidData.T_V_ps(pressure, entropy);
    }

    public double GetSpecificVolumeByEnthalpyAndPressure(double enthalpy, double pressure)
    {
        return _fluidData.v_hp(enthalpy, pressure);
    }

    public double GetSpecificVolumeByTemperatureAndPressure(double temperature, double pressure)
    {
        return _fluidData.v_Tp(temperature, pressure);
    }

    public double GetEnthalpyByTemperatureAndSpecificVolume(double temperature, double specificVolume)
    {
        return _fluidData.h_Tv(temperature, specificVolume);
    }

    public double GetEntropyByTemperatureAndSpecificVolume(double temperature, double specificVolume)
    {
        return _fluidData.s_Tv(temperature, specificVolume);
    }

    public double Kappa(double temperature, double specificVolume)
    {
        return _fluidData.Ka_V_Tv(temperature, specificVolume);
    }

    /// <summary>
    /// No check is made; temperature 12 and TDew 5 give 7, and a temperature below TDew gives a
    /// negative value, not null.
    /// </summary>
    public double? Superheating(double TDew, double temperature) => temperature - TDew;

    public double? Subcooling(double TBubble, double temperature) => null;
}
