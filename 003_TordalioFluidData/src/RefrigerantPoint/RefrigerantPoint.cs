/*
 * Holds one refrigerant state as a set of cached properties and computes missing values lazily
 * through an IFluidFunctions strategy. Each Update method first checks whether either input
 * differs from the stored value by more than a small tolerance, and returns early if neither does.
 * Otherwise it stores both inputs and resets the properties derived from them. Getters return the
 * cached value when its FluidProperty reports IsUpdated; if not, they compute the value, often by
 * chaining through other getters, and store it. Properties set as boundary conditions are left out
 * of the change check.
 */
namespace Tordalio.FluidData.RefrigerantPoint
{
    public class RefrigerantPoint : IRefrigerantPoint
    {
        private readonly IFluidFunctions _fluidFunctions;
        /// <summary>
        /// This is an absolute tolerance for change detection: a difference of 5e-7 is ignored,
        /// while a difference of 2e-6 counts as a change.
        /// </summary>
        private const double UpdateTolerance = 1e-6;
        
        private readonly FluidProperty _temperature;
        private readonly FluidProperty _pressure;
        private readonly FluidProperty _volume;
        
        private readonly FluidProperty _enthalpy;
        private readonly FluidProperty _entropy;
        
        private readonly FluidProperty _TBubble;
        private readonly FluidProperty _TDew;
        private readonly FluidProperty _Kappa;
        
        public RefrigerantPoint(IFluidFunctions fluidFunctions)
        {
            _fluidFunctions = fluidFunctions;
            
            _temperature = new FluidProperty();
            _pressure = new FluidProperty();
            _volume = new FluidProperty();
            
            _enthalpy = new FluidProperty();
            _entropy = new FluidProperty();
            
            _TBubble = new FluidProperty();
            _TDew = new FluidProperty();
            _Kappa = new FluidProperty();
        }
        
        public double Temperature
        {
            get
            {
                // Falls back to computing from enthalpy and pressure. If either holds no value,
                // the nullable cast throws InvalidOperationException, so this path needs an
                // earlier pressure-and-enthalpy update.
                if (_temperature.IsUpdated) return (double)_temperature.Value!;
                _temperature.Value = _fluidFunctions.GetTemperatureByEnthalpyAndPressure((double)_enthalpy.Value!, (double)_pressure.Value!);
                return (double)_temperature.Value!;
            }
        }
        public double Pressure
        {
            get
            {
                if (_pressure.IsUpdated) return (double)_pressure.Value!;
                throw new NotImplementedException("Pressure getter not implemented");
            }
        }
        public double Volume
        {
            get
            {
                // Prefers the pressure-and-enthalpy route and uses temperature and pressure only
                // when enthalpy is not current. After UpdateByTemperatureAndPressure, enthalpy has
                // been reset, so the second branch runs.
                if (_volume.IsUpdated) return (double)_volume.Value!;
                if (_pressure.IsUpdated && _enthalpy.IsUpdated)
                {
                    _volume.Value = _fluidFunctions.GetSpecificVolumeByEnthalpyAndPressure((double)_enthalpy.Value!, (double)_pressure.Value!);
                }
                else if (_temperature.IsUpdated && _pressure.IsUpdated)
                {
                    _volume.Value = _fluidFunctions.GetSpecificVolumeByTemperatureAndPressure((double)_temperature.Value!, (double)_pressure.Value!);
                }
                else
                {
                    throw new InvalidOperationException("Volume getter combination not implemented");
                }
                
                return (double)_volume.Value!;
            }
        }
        public double Enthalpy
        {
            get
            {
                if (_enthalpy.IsUpdated) return (double)_enthalpy.Value!;
                // Reads the stored temperature rather than the Temperature getter, so a
                // temperature must already be set. Volume may compute here; after a
                // temperature-and-pressure update, for example, it resolves through that branch
                // without calling back into Enthalpy.
                _enthalpy.Value = _fluidFunctions.GetEnthalpyByTemperatureAndSpecificVolume((double)_temperature.Value!, Volume);
                return (double)_enthalpy.Value!;
            }
        }
        public double Entropy
        {
            get
            {
                if (_entropy.IsUpdated) return (double)_entropy.Value!;
                // Goes through the Temperature and Volume getters, so this call can fill either of
                // them in as a side effect.
                _entropy.Value = _fluidFunctions.GetEntropyByTemperatureAndSpecificVolume(Temperature, Volume);
                return (double)_entropy.Value!;
            }
        }
        
        public double TBubble
        {
            get
            {
                if (_TBubble.IsUpdated) return (double)_TBubble.Value!;
                // Reads through the Pressure getter, so pressure must already have been stored by
                // a boundary condition or an Update call.
                _TBubble.Value = _fluidFunctions.GetBubbleTemperature(Pressure);
                return (double)_TBubble.Value!;
            }
        }
        
        public double TDew
        {
            get
            {
                if (_TDew.IsUpdated) return (double)_TDew.Value!;
                // Uses the stored pressure directly; if no pressure is stored, the nullable cast
                // throws.
                _TDew.Value = _fluidFunctions.GetDewTemperature((double)_pressure.Value!);
                return (double)_TDew.Value!;
            }
        }
        
        /// <summary>
        /// Superheating and Subcooling are not cached and call the strategy on every read, although
        /// the TDew, TBubble and Temperature values they use are cached.
        /// </summary>
        public double? Superheating => _fluidFunctions.Superheating(TDew, Temperature);
        
        public double? Subcooling => _fluidFunctions.Subcooling(TBubble, Temperature);

        public double MassFlow { get; set; }
        
        public double Kappa
        {
            get
            {
                if (_Kappa.IsUpdated) return (double)_Kappa.Value!;
                _Kappa.Value = _fluidFunctions.Kappa(Temperature, Volume);
                return (double)_Kappa.Value!;
            }
        }
        
        /// <summary>
        /// The property is marked as a boundary condition before its value is stored, so
        /// ShouldValueBeUpdated no longer treats a pressure change as a reason to recompute.
        /// </summary>
        public void SetPressureBoundaryCondition(double pressure)
        {
            _pressure.IsBoundaryCondition = true;
            _pressure.Value = pressure;
        }
        
        public void SetTemperatureBoundaryCondition(double temperature)
        {
            _temperature.IsBoundaryCondition = true;
            _temperature.Value = temperature;
        }

        /// <summary>
        /// If only one input of the pair changed, both are still stored. Temperature, volume,
        /// entropy and the additional properties are then reset so that their getters recompute
        /// them from the new pair.
        /// </summary>
        public void UpdateByPressureAndEnthalpy(double pressure, double enthalpy)
        {
            if (!ShouldValueBeUpdated(_pressure, pressure) && !ShouldValueBeUpdated(_enthalpy, enthalpy))
            {
                return;
            }
            
            _pressure.Value = pressure;
            _enthalpy.Value = enthalpy;
            
            _volume.Reset();
            _temperature.Reset();
            _entropy.Reset();
            ResetAdditionalProperties();
        }

        public void UpdateByTemperatureAndPressure(double temperature, double pressure)
        {
            if (!ShouldValueBeUpdated(_temperature, temperature) && !ShouldValueBeUpdated(_pressure, pressure))
            {
                return;
            }
            
            _temperature.Value = temperature;
            _pressure.Value = pressure;
            
            _enthalpy.Reset();
            _volume.Reset();
            _entropy.Reset();
            ResetAdditionalProperties();
        }

        public void UpdateByPressureAndEntropy(double pressure, double entropy)
        {
            if (!ShouldValueBeUpdated(_pressure, pressure) && !ShouldValueBeUpdated(_entropy, entropy))
            {
                return;
            }
            
            _pressure.Value = pressure;
            _entropy.Value = entropy;
            
            // Temperature is computed eagerly here, unlike in the other updates. This gives the
            // Enthalpy getter a stored temperature and lets the Volume getter take its
            // temperature-and-pressure branch once enthalpy has been reset.
            _temperature.Value = _fluidFunctions.GetTemperatureByPressureAndEntropy(pressure, entropy);
            _enthalpy.Reset();
            _volume.Reset();
            ResetAdditionalProperties();
        }

        public void UpdateByPressureAndSuperheating(double pressure, double superheating)
        {
            // The target temperature is the dew temperature at the new pressure plus the
            // superheating; a dew temperature of 280 with 5 of superheating gives 285. It is
            // computed before the change check, so the dew lookup runs even when the method
            // returns early.
            double temperature = _fluidFunctions.GetDewTemperature(pressure) + superheating;
            
            if (!ShouldValueBeUpdated(_pressure, pressure) && !ShouldValueBeUpdated(_temperature, temperature))
            {
                return;
            }
            
            _pressure.Value = pressure;
            _temperature.Value = temperature;
            
            _enthalpy.Reset();
            _volume.Reset();
            _entropy.Reset();
            ResetAdditionalProperties();
        }
        
        /// <summary>
        /// Every Update method calls this after its own resets, so TBubble, TDew and Kappa are
        /// recomputed against the new state.
        /// </summary>
        private void ResetAdditionalProperties()
        {
            _TBubble.Reset();
            _TDew.Reset();
            _Kappa.Reset();
        }
        
        /// <summary>
        /// Returns false for a boundary-condition property whatever the new value is. Otherwise it
        /// returns true when no value is stored yet or when the new value lies more than
        /// UpdateTolerance away.
        /// </summary>
        private static bool ShouldValueBeUpdated(FluidProperty property, double newValue)
        {
            return property is not { IsBoundaryCondition: true }
                   && (property.Value == null || HasValueChanged((double)property.Value!, newValue));
        }
        
        private static bool HasValueChanged(double oldValue, double newValue)
        {
            return Math.Abs(oldValue - newValue) > UpdateTolerance;
        }
    }
}
