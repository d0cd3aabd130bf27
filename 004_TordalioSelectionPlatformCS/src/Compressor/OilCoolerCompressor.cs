/*
 * Caps a wrapped CS compressor's discharge temperature with an oil cooler and reports the cooler
 * load and oil outlet temperature. Run awaits the base compressor and copies its values. When
 * discharge exceeds the maximum by more than 0.5 K, it pins the outlet at the maximum, takes the
 * removed enthalpy as cooler load, and iterates the oil outlet temperature from product
 * coefficients. With a user operating point it may also raise the base compressor's oil volume
 * flow for external cooling and recompute that temperature. Results live in private fields and in
 * the base compressor, which WriteOutput reads, so WriteOutput must follow Run.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.Compressor;
using Tordalio.Selection.Platform.Abstractions.SystemComponents;
using Tordalio.Selection.Platform.CS.OilFlow;
using Domain.Exceptions;
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Domain.Models.BriroLixEntities.ProductCoefficients;
using Domain.Results;
using Domain.Utils;

namespace Tordalio.Selection.Platform.CS.Compressor;

public class OilCoolerCompressor : ICompressor<CompressorSystemInput, CompressorSystemOutput>
{
    public ProductRefrigerant ProductRefrigerant { get; init; } = null!;

    public double Frequency { get; set; }

    public double GeometricDisplacement { get; set; }

    public double PowerConsumption { get; set; }

    public double CurrentConsumption { get; set; }

    public double CosPhi { get; set; }

    public IRefrigerantPoint Inlet { get; set; } = null!;

    public IRefrigerantPoint Outlet { get; set; } = null!;

    /// <summary>
    /// Shared with the caller; Run may overwrite its OilVolumeFlow, and WriteOutput reports most
    /// values from it.
    /// </summary>
    private readonly CSCompressor _compressor;
    private readonly double _maxOutletTemperature;

    /// <summary>
    /// Fixed-point iteration budget and relative tolerance for the oil outlet temperature; running
    /// out of iterations yields an IterationRangeExceededError.
    /// </summary>
    private const int MaxIterationsForOilCoolerOutletTemperature = 100;
    private const double OutletTemperatureStoppingCriteria = 1e-06;
    private double _oilCoolerCapacity;
    private double _oilCoolerOutletTemperature;
    /// <summary>
    /// Set only when the external cooling recalculation returned a value, and never reset by a
    /// later Run.
    /// </summary>
    private bool _oilVolumeFlowIncreasedForExternalCooling;

    public OilCoolerCompressor(ProductRefrigerant productRefrigerant, CSCompressor compressor,
        double maxOutletTemperature, IRefrigerantPoint inlet, IRefrigerantPoint outlet)
    {
        ProductRefrigerant = productRefrigerant;
        _compressor = compressor;
        _maxOutletTemperature = maxOutletTemperature;
        Inlet = inlet;
        Outlet = outlet;
    }

    public async Task<Result> Run(CompressorSystemInput input)
    {
        var result = await _compressor.Run(input);
        if (result.IsFailure)
        {
            return result.Error;
        }

        Frequency = _compressor.Frequency;
        GeometricDisplacement = _compressor.GeometricDisplacement;
        PowerConsumption = _compressor.PowerConsumption;
        CurrentConsumption = _compressor.CurrentConsumption;
        CosPhi = _compressor.CosPhi;
        Outlet.MassFlow = _compressor.Outlet.MassFlow;

        var defaultMaxOutletTemperatureInCelsius = UnitConverter.KelvinToCelsius(_maxOutletTemperature);
        double oilCoolerCapacity;

        // Within the 0.5 tolerance the base outlet is mirrored, the cooler load is zero, and the
        // oil outlet temperature equals the discharge temperature.
        if (_compressor.Outlet.Temperature <= _maxOutletTemperature + 0.5)
        {
            Outlet.UpdateByPressureAndEnthalpy(_compressor.Outlet.Pressure, _compressor.Outlet.Enthalpy);
            _oilCoolerOutletTemperature = _compressor.Outlet.Temperature;
            oilCoolerCapacity = 0;
            _oilCoolerCapacity = 0;
        }
        else
        {
            // The outlet is pinned at the maximum temperature at its current pressure, which sets
            // the enthalpy the cooler must remove.
            Outlet.UpdateByTemperatureAndPressure(_maxOutletTemperature, Outlet.Pressure);

            // Cooler load is mass flow times the enthalpy drop. Example: 0.5 × 20000 = 10000,
            // which becomes 10 kW in the temperature calculation.
            oilCoolerCapacity = Outlet.MassFlow * (_compressor.Outlet.Enthalpy - Outlet.Enthalpy);
            var outletTemperatureResult = CalculateOilCoolerOutletTemperatureInCelsius(oilCoolerCapacity, defaultMaxOutletTemperatureInCelsius, _compressor.OilVolumeFlow);
            if (outletTemperatureResult.IsFailure)
            {
                return Result.Failure(outletTemperatureResult.Error);
            }

            // The field holds the cooler load of this run. It is zero when no cooling is needed.
            _oilCoolerCapacity = oilCoolerCapacity;
            _oilCoolerOutletTemperature = outletTemperatureResult.Value.CelsiusToKelvin();
        }

        // Recalculate the oil volume flow for external oil cooling (if required)
        if (input.UserOperatingPoint != null)
        {
            // A missing coefficient list becomes an empty list, so the recalculation is still
            // called.
            var oilVolumeFlowCoefficients = ProductRefrigerant.Coefficients?.OilVolumeFlowCoefficient ??
                                            new List<OilVolumeFlowCoefficient>();

            // The oil outlet temperature from above is passed in; it is the discharge temperature
            // when no cooling was needed.
            var recalculatedOilVolumeFlow = OilVolumeFlowCalculator.TryRecalculateForExternalOilCooling(
                input.CompressorData.CapacityRegulation,
                oilVolumeFlowCoefficients,
                _compressor.Inlet.Pressure,
                _compressor.Outlet.Pressure,
                _oilCoolerOutletTemperature,
                input.UserOperatingPoint.TC);

            if (recalculatedOilVolumeFlow is { } recalculatedOilVolumeFlowValue)
            {
                // The new flow is written into the shared base compressor, so WriteOutput and any
                // other reader of it see the increased value.
                _compressor.OilVolumeFlow = recalculatedOilVolumeFlowValue;
                _oilVolumeFlowIncreasedForExternalCooling = true;

                // Recalculate the oil cooler outlet temperature with the increased oil volume flow
                if (oilCoolerCapacity > 0)
                {
                    // Only a positive cooler load has an oil outlet temperature to recompute with
                    // the larger flow.
                    var recalculatedTemperature = CalculateOilCoolerOutletTemperatureInCelsius(
                        oilCoolerCapacity,
                        defaultMaxOutletTemperatureInCelsius,
                        recalculatedOilVolumeFlowValue);
                    if (recalculatedTemperature.IsFailure)
                    {
                        return Result.Failure(recalculatedTemperature.Error);
                    }

                    _oilCoolerOutletTemperature = recalculatedTemperature.Value.CelsiusToKelvin();
                }
            }
        }

        return Result.Success();
    }

    #region WriteCompressorData

    /// <summary>
    /// Power, current, cosφ, frequency and displacement are read from the base compressor rather
    /// than from this object's copies.
    /// </summary>
    public void WriteOutput(CompressorSystemOutput output)
    {
        output.OilCoolerCapacity = _oilCoolerCapacity;
        output.OilCoolerOutletTemperature = _oilCoolerOutletTemperature;
        output.OilVolumeFlowIncreasedForExternalCooling = _oilVolumeFlowIncreasedForExternalCooling;

        output.CompressorName = ProductRefrigerant.Product.ProductName;
        output.Frequency = _compressor.Frequency;
        output.EvaporatorMassFlow = Inlet.MassFlow;
        output.CondenserMassFlow = Outlet.MassFlow;
        output.DGT = Outlet.Temperature;
        output.DGTWithoutCooling = _compressor.Outlet.Temperature;
        output.GeometricDisplacement = _compressor.GeometricDisplacement;
        output.PowerConsumption = _compressor.PowerConsumption;
        output.CurrentConsumption = _compressor.CurrentConsumption;
        output.CosPhi = _compressor.CosPhi;
        output.OilVolumeFlow = _compressor.OilVolumeFlow;
        output.CapacityRegulation = _compressor.CapacityRegulation;
        output.AdditionalCoolingMode = AdditionalCoolingMode.OilCooling;
    }

    #endregion

    /// <summary>
    /// Finds the oil outlet temperature in °C by fixed-point iteration. Oil enters at the maximum
    /// outlet temperature, and the drop is the load in kW over volume flow × density × heat
    /// capacity, passed through the per-second to per-hour conversion. A product without oil cooler
    /// coefficients fails at once.
    /// </summary>
    private Result<double> CalculateOilCoolerOutletTemperatureInCelsius(double oilCoolerCapacity,
        double defaultMaxOutletTemperatureInCelsius,
        double oilVolumeFlow)
    {
        var oilCoolerCapacityInKiloWatt = UnitConverter.WattToKiloWatt(oilCoolerCapacity);
        // A product without oil cooler coefficients offers no oil cooling.
        OilCoolerCoefficient? oilCoolerCoefficient = ProductRefrigerant.Coefficients?.OilCoolerCoefficient;
        if (oilCoolerCoefficient is null)
        {
            return Result.Failure<double>(new AdditionalCoolingNotAvailable());
        }

        // Starting at the inlet temperature makes the first pass evaluate oil properties at the
        // inlet temperature itself.
        var stepTemperature = defaultMaxOutletTemperatureInCelsius;
        for (var i = 0; i < MaxIterationsForOilCoolerOutletTemperature; i++)
        {
            // Properties are taken at the mean of the inlet and current outlet estimate: density
            // as R0 minus R1 per degree, and heat capacity as C0 plus C1 per degree.
            var averageTemperature = (defaultMaxOutletTemperatureInCelsius + stepTemperature) / 2;
            var oilDensity = oilCoolerCoefficient.R0 - (averageTemperature * oilCoolerCoefficient.R1);
            var oilCp = oilCoolerCoefficient.C0 + (averageTemperature * oilCoolerCoefficient.C1);
            var oilVolumeFlowThroughCooler = oilVolumeFlow;
            var outletTemperature = defaultMaxOutletTemperatureInCelsius - UnitConverter.CubicMeterPerSecondToCubicMeterPerHour(
                oilCoolerCapacityInKiloWatt / (oilVolumeFlowThroughCooler * oilDensity * oilCp));

            // The change is measured relative to the estimate in Kelvin. Example: at 80 °C, or
            // 353.15 K, iteration stops once the change is below about 0.00035 degrees.
            if (Math.Abs(outletTemperature - stepTemperature) / UnitConverter.CelsiusToKelvin(stepTemperature) <
                OutletTemperatureStoppingCriteria)
            {
                return outletTemperature;
            }

            stepTemperature = outletTemperature;
        }

        return Result.Failure<double>(new IterationRangeExceededError());
    }
}
