namespace Tordalio.Selection.Platform.Abstractions.FluidData;

/// <summary>
/// A refrigerant state; Volume is in cm³/kg rather than m³/kg, so any conversion must account for
/// that.
/// </summary>
public interface IRefrigerantPoint
{
    /// <summary>
    /// Gets Temperature in [K]
    /// </summary>
    double Temperature { get; }

    /// <summary>
    /// Gets Pressure in [bar]
    /// </summary>
    double Pressure { get; }

    /// <summary>
    /// Gets Specific Volume in [cm³/kg]
    /// </summary>
    double Volume { get; }

    /// <summary>
    /// Gets Specific Enthalpy in [kJ/kg]
    /// </summary>
    double Enthalpy { get; }

    /// <summary>
    /// Gets Specific Entropy in [kJ/kg.K]
    /// </summary>
    double Entropy { get; }

    /// <summary>
    /// Gets TBubble in [K]
    /// </summary>
    double TBubble { get; }

    /// <summary>
    /// Gets TDew in [K]
    /// </summary>
    double TDew { get; }

    /// <summary>
    /// Gets Kappa
    /// </summary>
    double Kappa { get; }

    /// <summary>
    /// Gets superheating in [K]
    /// </summary>
    double? Superheating { get; }

    /// <summary>
    /// Gets subcooling in [K]
    /// </summary>
    double? Subcooling { get; }

    /// <summary>
    /// The only settable property; all other state changes go through the update methods.
    /// </summary>
    double MassFlow { get; set; }

    /// <summary>
    /// Sets a boundary value without computing a full state.
    /// </summary>
    void SetPressureBoundaryCondition(double pressure);

    void SetTemperatureBoundaryCondition(double temperature);

    void UpdateByTemperatureAndPressure(double temperature, double pressure);

    void UpdateByPressureAndEnthalpy(double pressure, double enthalpy);

    void UpdateByPressureAndEntropy(double pressure, double entropy);

    /// <summary>
    /// Superheating and Subcooling are nullable, so they may have no value depending on the state.
    /// </summary>
    void UpdateByPressureAndSuperheating(double pressure, double superheating);
}
