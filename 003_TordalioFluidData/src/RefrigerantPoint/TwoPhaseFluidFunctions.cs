/*
 * Approximates two-phase states by linear interpolation between the bubble and dew ends of the
 * saturation range, fetching end-point temperatures, enthalpies, volumes and pressures from
 * IFluidData. The enthalpy fraction between the two ends drives the temperature and volume
 * results. The volume fraction drives the enthalpy result, through the f_x line helper.
 * Superheating and subcooling have no value here.
 */
namespace Tordalio.FluidData.RefrigerantPoint
{
    public class TwoPhaseFluidFunctions : BaseFluidFunctions, IFluidFunctions
    {
        private readonly IFluidData _fluidData;
        
        public TwoPhaseFluidFunctions(IFluidData fluidData) : base(fluidData)
        {
            _fluidData = fluidData;
        }
        
        public double GetTemperatureByEnthalpyAndPressure(double enthalpy, double pressure)
        {
            double temperatureBubble = _fluidData.T_B_p(pressure);
            double temperatureDew = _fluidData.T_D_p(pressure);

            // When the bubble and dew temperatures are equal, that temperature is returned
            // directly and the two enthalpy lookups are skipped.
            if (temperatureBubble == temperatureDew)
            {
                return temperatureBubble;
            }
            
            double enthalpyBubble = _fluidData.h_B_T(temperatureBubble);
            double enthalpyDew = _fluidData.h_D_T(temperatureDew);
            // alpha is the enthalpy fraction from bubble to dew: with h_B 200, h_D 400 and h 300,
            // alpha is 0.5, and end temperatures of 270 and 275 give 272.5. Enthalpies outside the
            // range produce an alpha below 0 or above 1, which extrapolates.
            double alpha = (enthalpy - enthalpyBubble) / (enthalpyDew - enthalpyBubble);

            return temperatureBubble + alpha * (temperatureDew - temperatureBubble);
        }
        
        public double GetTemperatureByPressureAndEntropy(double pressure, double entropy)
        {
            throw new NotImplementedException();
        }

        public double GetSpecificVolumeByEnthalpyAndPressure(double enthalpy, double pressure)
        {
            double temperatureBubble = _fluidData.T_B_p(pressure);
            double temperatureDew = _fluidData.T_D_p(pressure);
            
            double enthalpyBubble = _fluidData.h_B_T(temperatureBubble);
            double enthalpyDew = _fluidData.h_D_T(temperatureDew);
            
            double specificVolumeBubble = _fluidData.v_B_T(temperatureBubble);
            double specificVolumeDew = _fluidData.v_D_T(temperatureDew);

            // Applies the same enthalpy fraction to volume: alpha 0.25 with end volumes 0.001 and
            // 0.05 gives 0.01325. Unlike the temperature method, there is no equal-temperature
            // shortcut here.
            double alpha = (enthalpy - enthalpyBubble) / (enthalpyDew - enthalpyBubble);

            return specificVolumeBubble + alpha * (specificVolumeDew - specificVolumeBubble);
        }
        
        public double GetSpecificVolumeByTemperatureAndPressure(double temperature, double pressure)
        {
            throw new NotImplementedException();
        }

        public double GetEnthalpyByTemperatureAndSpecificVolume(double temperature, double specificVolume)
        {
            double pressureBubble = _fluidData.p_B_T(temperature);
            double pressureDew = _fluidData.p_D_T(temperature);

            // f_x divides by the difference between its x values, so equal bubble and dew
            // pressures need this branch, which interpolates enthalpy directly from the volume
            // fraction.
            if (pressureBubble == pressureDew)
            {
                //Only for very special refrigerants
                double enthalpyBubble = _fluidData.h_B_T(temperature);
                double enthalpyDew = _fluidData.h_D_T(temperature);
                
                double specificVolumeBubble = _fluidData.v_B_T(temperature);
                double specificVolumeDew = _fluidData.v_D_T(temperature);
                
                double alpha = (specificVolume - specificVolumeBubble) / (specificVolumeDew - specificVolumeBubble);
                
                return enthalpyBubble + alpha * (enthalpyDew - enthalpyBubble);
            }

            double specificVolumeAtBubble = _fluidData.v_B_T(temperature);
            double specificVolumeAtDew = _fluidData.v_D_T(temperature);
            
            double enthalpyAtBubble = _fluidData.h_B_T(temperature);
            double enthalpyAtDew = _fluidData.h_D_T(temperature);
            
            // Works in two steps: place the volume on the pressure line between the ends, then
            // place that pressure on the enthalpy line. For example, volumes 0.001 and 0.05 with
            // pressures 500 and 480 map 0.0255 to 490, the midpoint, so the result is the midpoint
            // enthalpy, the same as the direct volume fraction would give.
            double pressure = f_x(specificVolumeAtBubble, specificVolumeAtDew, pressureBubble, pressureDew, specificVolume);
            
            return f_x(pressureBubble, pressureDew, enthalpyAtBubble, enthalpyAtDew, pressure);
        }
        
        public double GetEntropyByTemperatureAndSpecificVolume(double temperature, double specificVolume)
        {
            throw new NotImplementedException();
        }
        
        /// <summary>
        /// Evaluates the straight line through (x1, y1) and (x2, y2) at X: the points (0, 10) and
        /// (2, 20) give slope 5, intercept 10, and 15 at X = 1. If x1 equals x2, the double
        /// division yields infinity or NaN rather than throwing.
        /// </summary>
        private double f_x(double x1, double x2, double y1, double y2, double X)
        {
            double a = (y2 - y1) / (x2 - x1);
            double b = y1 - a * x1;

            return a * X + b;
        }
        
        public double Kappa(double temperature, double specificVolume)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Superheating and Subcooling both return null in this class, whatever the inputs.
        /// </summary>
        public double? Superheating(double TDew, double temperature)
        {
            return null;
        }

        public double? Subcooling(double TBubble, double temperature)
        {
            return null;
        }
    }
}
