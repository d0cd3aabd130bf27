/*
 * Abstracts the property calculations that a refrigerant point delegates to, so the same point
 * logic can run against a vapor or a two-phase implementation. Superheating and Subcooling return
 * nullable values, which lets an implementation return no value; the two-phase implementation does
 * this for both.
 */
namespace Tordalio.FluidData.RefrigerantPoint
{
    public interface IFluidFunctions
    {
        public double GetTemperatureByEnthalpyAndPressure(double enthalpy, double pressure);
        public double GetTemperatureByPressureAndEntropy(double pressure, double entropy);
        public double GetSpecificVolumeByEnthalpyAndPressure(double enthalpy, double pressure);
        public double GetSpecificVolumeByTemperatureAndPressure(double temperature, double pressure);
        public double GetEnthalpyByTemperatureAndSpecificVolume(double temperature, double specificVolume);
        public double GetEntropyByTemperatureAndSpecificVolume(double temperature, double specificVolume);
        public double GetBubbleTemperature(double pressure);
        public double GetDewTemperature(double pressure);
        public double Kappa(double temperature, double specificVolume);
        public double? Superheating(double TDew, double temperature);
        public double? Subcooling(double TBubble, double temperature);
    }
}
