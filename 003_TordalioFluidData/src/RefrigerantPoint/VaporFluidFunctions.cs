/*
 * Maps each calculation directly onto the matching _V_ method of IFluidData, with no interpolation
 * or branching. Superheating is the plain temperature difference from the dew temperature, and
 * subcooling has no value for this class.
 */
namespace Tordalio.FluidData.RefrigerantPoint
{
    public class VaporFluidFunctions : BaseFluidFunctions, IFluidFunctions
    {
        private readonly IFluidData _fluidData;
        
        public VaporFluidFunctions(IFluidData fluidData) : base(fluidData)
        {
            _fluidData = fluidData;
        }
        
        public double GetTemperatureByEnthalpyAndPressure(double enthalpy, double pressure)
        {
            return _fluidData.T_V_hp(enthalpy, pressure);
        }

        public double GetTemperatureByPressureAndEntropy(double pressure, double entropy)
        {
            return _fluidData.T_V_ps(pressure, entropy);
        }

        public double GetSpecificVolumeByEnthalpyAndPressure(double enthalpy, double pressure)
        {
            return _fluidData.v_V_hp(enthalpy, pressure);
        }
        
        public double GetSpecificVolumeByTemperatureAndPressure(double temperature, double pressure)
        {
            return _fluidData.v_V_Tp(temperature, pressure);
        }

        public double GetEnthalpyByTemperatureAndSpecificVolume(double temperature, double specificVolume)
        {
            return _fluidData.h_V_Tv(temperature, specificVolume);
        }
        
        public double GetEntropyByTemperatureAndSpecificVolume(double temperature, double specificVolume)
        {
            return _fluidData.s_V_Tv(temperature, specificVolume);
        }

        public double Kappa(double temperature, double specificVolume)
        {
            return _fluidData.Ka_V_Tv(temperature, specificVolume);
        }

        public double? Superheating(double TDew, double temperature)
        {
            // The result is positive above the dew temperature and negative below it: a
            // temperature of 285 with a dew temperature of 280 gives 5.
            return temperature - TDew;
        }

        public double? Subcooling(double TBubble, double temperature)
        {
            return null;
        }
    }
}
