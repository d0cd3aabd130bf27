/*
 * Wraps a CSCompressor run and caps its discharge temperature at MaxOutletTemperature (Kelvin)
 * with an oil cooler. Run runs the inner compressor and copies its electrical and displacement
 * figures. It then either passes the discharge state through, or sets Outlet to the capped state,
 * derives the heat to remove, and iterates for the oil cooler outlet temperature from the
 * product's refrigerant coefficients. WriteOutput reads the state Run leaves, so it belongs after
 * a successful Run. Outlet must already be set, since Run only updates it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Tordalio.FluidData.RefrigerantPoint;
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.Results;
using Domain.Exceptions;
using Domain.Models;
using Domain.Utils;

namespace Tordalio.Selection.Platform.SystemComponents.Compressor;

public class OilCoolerCompressor : ICompressor<CompressorSystemInput, CompressorSystemOutput>
{
    private const int MaxIterationsForOilCoolerOutletTemperature = 100;
    private const double OutletTemperatureStoppingCriteria = 0.000001;

    public Domain.Models.BriroLixEntities.Product Product { get; init; }
    public double Frequency { get; set; }
    public double GeometricDisplacement { get; set; }
    public double PowerConsumption { get; set; }
    public double CurrentConsumption { get; set; }
    public double CosPhi { get; set; }
    public CSCompressor Compressor { get; init; }
    
    public double MaxOutletTemperature { get; init; }
    
    public IRefrigerantPoint Inlet { get; set; }
    public IRefrigerantPoint Outlet { get; set; }
    public double OilCoolerCapacity { get; set; }
    public double OilCoolerOutletTemperature { get; set; }

    public async Task<Result> Run(CompressorSystemInput input)
    {
        var result = await Compressor.Run(input);
        if (result.IsFailure)
        {
            return (Result)result.Error;
        }

        Frequency = Compressor.Frequency;
        GeometricDisplacement = Compressor.GeometricDisplacement;
        PowerConsumption = Compressor.PowerConsumption;
        CurrentConsumption = Compressor.CurrentConsumption;
        CosPhi = Compressor.CosPhi;
        // This is set before the branch because the cooling power below multiplies
        // Outlet.MassFlow.
        Outlet.MassFlow = Compressor.Outlet.MassFlow;
        
        // The 0.5 K tolerance means a discharge up to half a kelvin above the maximum counts as
        // uncooled, so no oil cooler is sized and OilCoolerCapacity is zero.
        if (Compressor.Outlet.Temperature <= MaxOutletTemperature + 0.5)
        {
            OilCoolerCapacity = 0;
            Outlet.UpdateByPressureAndEnthalpy(Compressor.Outlet.Pressure, Compressor.Outlet.Enthalpy);
            OilCoolerOutletTemperature = Compressor.Outlet.Temperature;
            return Result.Success();
        }

        // Uses the compressor outlet pressure, so the capped state sits at this run's discharge
        // pressure.
        Outlet.UpdateByTemperatureAndPressure(MaxOutletTemperature, Compressor.Outlet.Pressure);

        var defaultMaxOutletTemperatureInCelsius = UnitConverter.KelvinToCelsius(MaxOutletTemperature);
        // This is the heat the oil cooler removes: mass flow times the enthalpy drop from the
        // uncooled to the capped discharge state, in watts, as the kilowatt conversion downstream
        // implies.
        var requiredCoolingPower = Outlet.MassFlow * (Compressor.Outlet.Enthalpy - Outlet.Enthalpy);
        var oilCoolerOutletTemperatureResult = CalculateOilCoolerOutletTemperatureInCelsius(
            input.Refrigerant.Code,
            requiredCoolingPower,
            defaultMaxOutletTemperatureInCelsius,
            Compressor.OilVolumeFlow);

        // On failure, Outlet is already capped, while OilCoolerCapacity and
        // OilCoolerOutletTemperature keep their earlier values.
        if (oilCoolerOutletTemperatureResult.IsFailure)
        {
            return Result.Failure(oilCoolerOutletTemperatureResult.Error);
        }

        OilCoolerCapacity = requiredCoolingPower;
        // The value is stored in Kelvin, matching the uncooled branch.
        OilCoolerOutletTemperature = UnitConverter.CelsiusToKelvin(oilCoolerOutletTemperatureResult.Value);

        return Result.Success();
    }

    public void WriteOutput(CompressorSystemOutput output)
    {
        output.OilCoolerCapacity = OilCoolerCapacity;
        output.OilCoolerOutletTemperature = OilCoolerOutletTemperature;
        output.CompressorName = Product.ProductName;

        output.Frequency = Compressor.Frequency;
        output.MassFlow = Outlet.MassFlow;
        // DGT is the capped discharge temperature; DGTWithoutCooling is the inner compressor's
        // own.
        output.DGT = Outlet.Temperature;
        output.DGTWithoutCooling = Compressor.Outlet.Temperature;
        output.GeometricDisplacement = Compressor.GeometricDisplacement;
        output.PowerConsumption = Compressor.PowerConsumption;
        output.CurrentConsumption = Compressor.CurrentConsumption;
        output.CosPhi = Compressor.CosPhi;
        output.OilVolumeFlow = Compressor.OilVolumeFlow;
        output.AdditionalCoolingMode = AdditionalCoolingMode.OilCooler;
    }

    private Result<double> CalculateOilCoolerOutletTemperatureInCelsius(
        string refrigerantCode,
        double oilCoolerCapacity,
        double defaultMaxOutletTemperatureInCelsius,
        double oilVolumeFlow
    )
    {
        var oilCoolerCapacityInKiloWatt = UnitConverter.WattToKiloWatt(oilCoolerCapacity);

        // First throws InvalidOperationException when the product has no refrigerant with this
        // code.
        var oilCoolerCoefficient = Product.ProductRefrigerants
            .First(x => x.RefrigerantCode == refrigerantCode)
            .Coefficients.OilCoolerCoefficient!;

        var maxProductTemperatureInCelsius = defaultMaxOutletTemperatureInCelsius; // Sits on the high temperature side of the product against which the convergence test is performed
        for (var i = 0; i < MaxIterationsForOilCoolerOutletTemperature; i++)
        {
            // This is a fixed-point iteration: r0 and c0 are linear in the mean of the maximum
            // temperature and the current outlet guess, and that mean equals the maximum on the
            // first pass.
            var averageProductTemperatureInCelsius = (defaultMaxOutletTemperatureInCelsius + maxProductTemperatureInCelsius) / 2;
            var r0 = oilCoolerCoefficient.R0 - averageProductTemperatureInCelsius * oilCoolerCoefficient.R1;
            var c0 = oilCoolerCoefficient.C0 + averageProductTemperatureInCelsius * oilCoolerCoefficient.C1;

            // The temperature drop below the maximum is capacity divided by oil flow times r0
            // times c0, passed through the per-second to per-hour conversion.
            var outletTemperatureInCelsius =
                defaultMaxOutletTemperatureInCelsius - UnitConverter.CubicMeterPerSecondToCubicMeterPerHour(oilCoolerCapacityInKiloWatt / (oilVolumeFlow * r0 * c0));

            // This is the relative change against the previous guess taken in Kelvin. At 100 °C,
            // the step must be under about 0.00037 K to stop.
            if (Math.Abs(outletTemperatureInCelsius - maxProductTemperatureInCelsius) / UnitConverter.CelsiusToKelvin(maxProductTemperatureInCelsius) < OutletTemperatureStoppingCriteria)
            {
                return outletTemperatureInCelsius;
            }

            maxProductTemperatureInCelsius = outletTemperatureInCelsius;
        }

        // Max iterations are very unlikely to be reached
        return Result.Failure<double>(new IterationRangeExceededError());
    }
}
