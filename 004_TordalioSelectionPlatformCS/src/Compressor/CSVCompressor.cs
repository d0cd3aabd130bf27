/*
 * Specialises the compressor for inverter-driven operation. It runs the base calculation, then
 * overwrites power, current, power factor, mass flow and outlet state using frequency-inverter
 * (FI) correction factors. The base run must finish first, because the corrections read
 * GeometricDisplacement and Inlet.MassFlow from it.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Domain;
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Domain.Models.BriroLixEntities.ProductCoefficients;
using Domain.Models.SharedEntities;
using Domain.Results;
using Tordalio.Selection.Platform.FrequencyInverters;
using Domain.Utils;
using System.Diagnostics.CodeAnalysis;

namespace Tordalio.Selection.Platform.CS.Compressor;

public class CSVCompressor : CSCompressor
{
    public CSVCompressor(
        ProductRefrigerant productRefrigerant,
        IRefrigerantPoint inlet,
        IRefrigerantPoint outlet)
        : base(productRefrigerant, inlet, outlet)
    {
    }

    public override async Task<Result> Run(CompressorSystemInput input)
    {
        var result = await base.Run(input);
        // A failed base result is returned unchanged, and no correction is applied.
        if (result.IsFailure)
        {
            return result.Error;
        }

        CalculateFrequencyInverterCorrections(input);

        return Result.Success();
    }

    private void CalculateFrequencyInverterCorrections(CompressorSystemInput input)
    {
        var coefficients = ProductRefrigerant.Coefficients ?? throw new NotImplementedException("Coefficients missing");

        var specificPowerConsumptionFiCorrectionFactor = CalculateFiCorrectionFactor(
            coefficients.CSPowerFICoefficient == null ? null : [.. coefficients.CSPowerFICoefficient],
            input.SystemConditions,
            input.CompressorData.CapacityRegulation);
        // Power is rebuilt from nominal specific power. The base CR power factor is dropped, and
        // the FI factor takes its place.
        PowerConsumption =
            CalculateNominalSpecificPowerConsumption(input.SystemConditions, coefficients.SpecificPowerCoefficient)
            * specificPowerConsumptionFiCorrectionFactor
            * GeometricDisplacement;

        CurrentConsumption = CalculateCurrentConsumption(
            input.ElectricGrid,
            PowerConsumption,
            coefficients.CurrentCoefficient);

        // The power factor is reported as 0 for this compressor type.
        CosPhi = 0;
        var idealVolumeFlowFiCorrectionFactor = CalculateFiCorrectionFactor(
            coefficients.CSLambdaFICoefficient == null ? null : [.. coefficients.CSLambdaFICoefficient],
            input.SystemConditions,
            input.CompressorData.CapacityRegulation);
        // The base mass flow is scaled by the lambda FI factor. A factor of 1, which is returned
        // when there are no coefficients, leaves the flow unchanged.
        var refrigerantMassFlow = Inlet!.MassFlow * idealVolumeFlowFiCorrectionFactor;

        var outletEnthalpy = Inlet.Enthalpy + (PowerConsumption / refrigerantMassFlow);
        // The outlet is re-evaluated at the system high pressure with the corrected power and mass
        // flow, replacing the state set by the base run.
        Outlet!.UpdateByPressureAndEnthalpy(input.SystemConditions.HighPressure, outletEnthalpy);
        Outlet.MassFlow = refrigerantMassFlow;
        Inlet.MassFlow = refrigerantMassFlow;
    }

    public override void WriteOutput(CompressorSystemOutput output)
    {
        output.CompressorName = Product.ProductName;
        output.Frequency = Frequency;
        output.EvaporatorMassFlow = Inlet!.MassFlow;
        output.CondenserMassFlow = Outlet!.MassFlow;
        output.DGT = Outlet.Temperature;
        // Displacement is reported as the CR 100 ideal volume flow at maximum frequency, not the
        // stored value. The frequency argument 0 is ignored on the internal-inverter path.
        output.GeometricDisplacement = GetMaxIdealVolumeFlowCR100(0);
        output.PowerConsumption = PowerConsumption;
        output.CurrentConsumption = CurrentConsumption;
        output.CosPhi = CosPhi;
        // Unlike the base, oil flow is reported unchanged for every series.
        output.OilVolumeFlow = OilVolumeFlow;
        output.CapacityRegulation = CapacityRegulation;
    }

    public double GetMaxIdealVolumeFlowCR100(double frequency)
    {
        return CalculateIdealVolumeFlow(
            frequency,
            FrequencyInverterType.INTERNAL,
            100);
    }

    /// <summary>
    /// Returns 1 + (x1 + x2)·f + (x3 + x4)·f², where f is the relative deviation of the CR-scaled
    /// maximum frequency from the nominal frequency. The array is read up to index 19, so it needs
    /// at least 20 entries. Example: 2900 rpm gives a nominal frequency of 48.33, and MaxFrequency
    /// 70 at CR 50 gives 35, so f ≈ −0.276.
    /// </summary>
    private double CalculateFiCorrectionFactor(
        double[]? coefficients,
        Abstractions.SystemConditions.ISystemConditions systemConditions,
        int selectedCr)
    {
        if (coefficients == null)
        { 
            return 1;
        }
        // Missing product data defaults here to a maximum frequency of 50 and 2900 rpm.
        var maxFrequency = Product.MaxFrequency??50;
        var nominalRpm = Product.NominalRPM??2900;

        var pressureRatio = systemConditions.HighPressure / systemConditions.LowPressure;
        var evaporatingTemperature = UnitConverter.KelvinToCelsius(systemConditions.EvaporatingTemperature);
        var condensingTemperature = UnitConverter.KelvinToCelsius(systemConditions.CondensingTemperature);
        var nominalFrequency = nominalRpm / 60.0;
        var crFrequencyCoefficient = ((selectedCr / 100.0) * maxFrequency - nominalFrequency) / nominalFrequency;
        var x1 = coefficients[0] + (coefficients[1] / pressureRatio) + (coefficients[2] * pressureRatio) + (coefficients[3] * Math.Pow(pressureRatio, 2)) + (coefficients[4] / condensingTemperature);
        var x2 = (coefficients[5] * condensingTemperature) +
            (coefficients[6] * Math.Pow(condensingTemperature, 2)) +
            (coefficients[7] * evaporatingTemperature) +
            (coefficients[8] * Math.Pow(evaporatingTemperature, 2)) +
            (coefficients[9] * condensingTemperature * pressureRatio);
        var x3 = coefficients[10] + (coefficients[11] / pressureRatio) + (coefficients[12] * pressureRatio) + (coefficients[13] * Math.Pow(pressureRatio, 2)) + (coefficients[14] / condensingTemperature);
        var x4 = (coefficients[15] * condensingTemperature) +
            (coefficients[16] * Math.Pow(condensingTemperature, 2)) +
            (coefficients[17] * evaporatingTemperature) +
            (coefficients[18] * Math.Pow(evaporatingTemperature, 2)) +
            (coefficients[19] * condensingTemperature * pressureRatio);

        return 1 + ((x1 + x2) * crFrequencyCoefficient) + ((x3 + x4) * Math.Pow(crFrequencyCoefficient, 2));
    }

    private static double CalculateCurrentConsumption(
        Abstractions.CompressorSystem.ElectricityGrid electricityGrid,
        double powerConsumption,
        [DisallowNull] CurrentCoefficient currentCoefficients)
    {
        var polynomial = new[] { currentCoefficients.C1, currentCoefficients.C2 };
        var kilowatts = powerConsumption / 1000;

        // Current is a two-coefficient polynomial in power expressed in kilowatts, scaled by 400
        // over the grid voltage. At 400 V the polynomial value is used unchanged.
        return TordalioMath.Polynomial(polynomial, kilowatts) * (400 / electricityGrid.Voltage);
    }
}
