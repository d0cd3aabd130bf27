/*
 * Adapts IFluidData to IFluidFunctions for a liquid state. The implemented volume and enthalpy
 * getters forward to the liquid-specific IFluidData methods, and the saturation temperature
 * lookups come from BaseFluidFunctions.
 */
using System;

namespace Tordalio.FluidData.RefrigerantPoint;

public class LiquidFluidFunctions : BaseFluidFunctions, IFluidFunctions
{
    /// <summary>
    /// Holds the same instance that is passed to the base constructor.
    /// </summary>
    private readonly IFluidData _fluidData;

    public LiquidFluidFunctions(IFluidData fluidData) : base(fluidData)
    {
        _fluidData = fluidData;
    }

    public double GetTemperatureByEnthalpyAndPressure(double enthalpy, double pressure)
    {
        throw new NotImplementedException();
    }

    public double GetTemperatureByPressureAndEntropy(double pressure, double entropy)
    {
        throw new NotImplementedException();
    }
    public double GetSpecificVolumeByEnthalpyAndPressure(double enthalpy, double pressure)
    {
        return _fluidData.v_L_hp(enthalpy, pressure);
    }

    public double GetSpecificVolumeByTemperatureAndPressure(double temperature, double pressure)
    {
        return _fluidData.v_L_Tp(temperature, pressure);
    }

    public double GetEnthalpyByTemperatureAndSpecificVolume(double temperature, double specificVolume)
    {
        return _fluidData.h_L_Tv(temperature, specificVolume);
    }

    public double GetEntropyByTemperatureAndSpecificVolume(double temperature, double specificVolume)
    {
        throw new NotImplementedException();
    }

    public double Kappa(double temperature, double specificVolume)
    {
        throw new NotImplementedException();
    }

    public double? Superheating(double TDew, double temperature)
    {
        // default for double? is null, so no superheating value is produced for a liquid point.
        return default;
    }

    public double? Subcooling(double TBubble, double temperature)
    {
        // Positive when the temperature is below the bubble temperature: TBubble 30 and
        // temperature 25 give 5.
        return TBubble - temperature;
    }


}
