/*
 * Exposes a single refrigerant state: read-only properties obtained on demand, a settable
 * MassFlow, and update methods that each fix the state from a pair of inputs. The two
 * boundary-condition setters pin pressure or temperature, so that in RefrigerantPoint later
 * updates do not count a change to that value.
 */
namespace Tordalio.FluidData.RefrigerantPoint
{
    public interface IRefrigerantPoint
    {
        double Temperature { get; }
        double Pressure { get; }
        double Volume { get; }
        double Enthalpy { get; }
        double Entropy { get; }
        double TBubble { get; }
        double TDew { get; }
        double Kappa { get; }
        double? Superheating { get; }
        double? Subcooling { get; }
        
        double MassFlow  { get; set; }

        void SetPressureBoundaryCondition(double pressure);
        void SetTemperatureBoundaryCondition(double temperature);
        void UpdateByTemperatureAndPressure(double temperature, double pressure);
        void UpdateByPressureAndEnthalpy(double pressure, double enthalpy);
        void UpdateByPressureAndEntropy(double pressure, double entropy);
        void UpdateByPressureAndSuperheating(double pressure, double superheating);
    }
}
