/*
 * Computes a compressor operating point from polynomial coefficient sets attached to a
 * product-refrigerant pair. Run uses the inlet and outlet refrigerant points given at
 * construction. It derives the running frequency, a lambda factor, the ideal volume flow and the
 * mass flow, then the power, and then sets the outlet state from an energy balance. It also
 * records current, power factor and oil flow. Results are held in the public properties and on the
 * shared inlet and outlet points, so WriteOutput gives meaningful values only after Run.
 * Capacity-regulation (CR) factors scale lambda and power below 100, and both factors are exactly
 * 1 at CR 100.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.Compressor;
using Domain;
using Domain.Exceptions;
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Domain.Models.BriroLixEntities.ProductCoefficients;
using Domain.Models.SharedEntities;
using Domain.Results;
using Domain.Utils;
using Tordalio.Selection.Platform.CS.OilFlow;
using Tordalio.Selection.Platform.FrequencyInverters;
using System.Runtime.CompilerServices;
using Tordalio.Selection.Platform.Abstractions.SystemConditions;

namespace Tordalio.Selection.Platform.CS.Compressor;

public partial class CSCompressor : ICompressor<CompressorSystemInput, CompressorSystemOutput>
{
    /// <summary>
    /// Outputs of Run. They keep their defaults until Run completes, and a subclass may overwrite
    /// some of them after the base run.
    /// </summary>
    public ProductRefrigerant ProductRefrigerant { get; private set; }
    public double Frequency { get; set; }
    public double GeometricDisplacement { get; set; }
    public double PowerConsumption { get; set; }
    public double CurrentConsumption { get; set; }
    public double CosPhi { get; set; }
    public double OilVolumeFlow { get; set; }
    public double CapacityRegulation { get; set; }
    public IRefrigerantPoint? Inlet { get; set; }
    public IRefrigerantPoint? Outlet { get; set; }

    /// <summary>
    /// Taken from ProductRefrigerant at construction. It supplies the series, name, nominal RPM,
    /// displacement and maximum frequency used in the calculations.
    /// </summary>
    internal readonly Product Product;

    public CSCompressor(ProductRefrigerant productRefrigerant, IRefrigerantPoint inlet, IRefrigerantPoint outlet)
    {
        ProductRefrigerant = productRefrigerant;
        Product = productRefrigerant.Product;
        Inlet = inlet;
        Outlet = outlet;
    }

    public virtual Task<Result> Run(CompressorSystemInput input)
    {
        // A pair without coefficients cannot be rated, so Run throws here rather than returning a
        // failed Result.
        var coefficients = ProductRefrigerant.Coefficients ?? throw new NotImplementedException("Coefficients missing");
        var capacityRegulation = input.CompressorData.CapacityRegulation;
        var frequencyInverter = input.FrequencyInverter;
        var gridFrequencyInt = input.ElectricGrid.Frequency.HzToInt();

        // Without an inverter the compressor runs at the grid frequency, converted to an integer.
        // Otherwise the inverter's own frequency is used.
        Frequency = frequencyInverter.Type == FrequencyInverterType.WITHOUT
            ? gridFrequencyInt
            : frequencyInverter.Frequency;

        // Inlet and Outlet are dereferenced without a null check; the constructor sets both. The
        // inlet pressure is captured before the outlet point is updated further down.
        var pressureAtCompressorInlet = Inlet!.Pressure;
        var pressureAtCompressorOutlet = Outlet!.Pressure;
        // functionId selects the CR-factor formula family for the product. It is separate from
        // LambdaCoefficient.FunctionID, which selects the full-load lambda formula.
        var functionId = ProductUtils.GetFunctionIdForCS(Product.SeriesCode, Product.ProductName);
        var lambda = CalculateLambda(functionId, capacityRegulation, input.SystemConditions, coefficients);
        // Frequency must already be set here, because it drives the ideal volume flow outside the
        // internal-inverter case.
        var idealVolumeFlow = CalculateIdealVolumeFlow(Frequency, input.FrequencyInverter.Type, capacityRegulation);
        var massFlow = CalculateMassFlow(Inlet.Volume, idealVolumeFlow, lambda);

        GeometricDisplacement = idealVolumeFlow;

        PowerConsumption = CalculatePowerConsumption(functionId, input.SystemConditions, idealVolumeFlow, capacityRegulation, coefficients);

        // Energy balance: the shaft power goes into the refrigerant, so enthalpy rises by power
        // per unit of mass flow. For example, power 10000 with mass flow 0.05 adds 200000 to the
        // inlet enthalpy.
        var outletEnthalpy = Inlet.Enthalpy + (PowerConsumption / massFlow);
        // The outlet point is re-evaluated at its own pressure and the new enthalpy. This gives
        // the discharge temperature that WriteOutput later reports as DGT.
        Outlet.UpdateByPressureAndEnthalpy(pressureAtCompressorOutlet, outletEnthalpy);
        // Current is computed before the power factor because GetCosPhi takes it as an input.
        CurrentConsumption = FrequencyInverter.GetCurrentConsumptionWithoutFrequencyInverter(PowerConsumption, input.ElectricGrid, coefficients.CurrentCoefficient);
        CosPhi = FrequencyInverter.GetCosPhi(frequencyInverter.Type, input.ElectricGrid, CurrentConsumption, PowerConsumption);

        var oilCoefficients = coefficients.OilVolumeFlowCoefficient;
        OilVolumeFlow = OilVolumeFlowCalculator.Calculate(capacityRegulation, oilCoefficients, pressureAtCompressorInlet, pressureAtCompressorOutlet);

        CapacityRegulation = input.CompressorData.CapacityRegulation;

        // The same mass flow is stored on both points, and WriteOutput reports them as the
        // evaporator and condenser mass flows.
        Outlet.MassFlow = massFlow;
        Inlet.MassFlow = massFlow;

        // The work is synchronous. The Task wrapper fits the interface and lets a subclass await
        // the base run.
        return Task.FromResult(Result.Success());
    }

    public virtual void WriteOutput(CompressorSystemOutput output)
    {
        output.CompressorName = Product.ProductName;
        output.Frequency = Frequency;
        output.EvaporatorMassFlow = Inlet!.MassFlow;
        output.CondenserMassFlow = Outlet!.MassFlow;
        output.DGT = Outlet.Temperature;
        output.GeometricDisplacement = GeometricDisplacement;
        output.PowerConsumption = PowerConsumption;
        output.CurrentConsumption = CurrentConsumption;
        output.CosPhi = CosPhi;
        // Oil volume flow is reported as 0 for the three OCTAGON series, even though Run computed
        // a value.
        output.OilVolumeFlow = Product.Series is Series.OCTAGON_SINGLE or Series.OCTAGON_DUAL or Series.OCTAGON_TANDEM ? 0 : OilVolumeFlow;
        output.CapacityRegulation = CapacityRegulation;
    }

    /// <summary>
    /// Full-load lambda is built from three quadratics in condensing temperature (in °C) combined
    /// with the pressure ratio. It is then multiplied by the CR factor, which is 1 at CR 100.
    /// </summary>
    private static double CalculateLambda(int functionId, int capacityRegulation, ISystemConditions systemConditions, Coefficients coefficients)
    {
        var lambdaCoefficients = coefficients.LambdaCoefficient;
        var pressureRatio = systemConditions.HighPressure / systemConditions.LowPressure;
        var condensingTemperatureInC = UnitConverter.KelvinToCelsius(systemConditions.CondensingTemperature);
        // Each of lhs, mhs and rhs is written in Horner form as Ca + t·(Cb + t·Cc), a quadratic in
        // the °C condensing temperature t.
        var lhs = lambdaCoefficients.C1 +
            (condensingTemperatureInC * (lambdaCoefficients.C2 + (condensingTemperatureInC * lambdaCoefficients.C3)));
        var mhs = lambdaCoefficients.C4 +
            (condensingTemperatureInC * (lambdaCoefficients.C5 + (condensingTemperatureInC * lambdaCoefficients.C6)));
        var rhs = lambdaCoefficients.C7 +
            (condensingTemperatureInC * (lambdaCoefficients.C8 + (condensingTemperatureInC * lambdaCoefficients.C9)));

        // With FunctionID 1 the result is lhs + mhs·r^rhs, since exp(rhs·ln r) equals r^rhs. With
        // FunctionID 2 it is lhs + mhs·r + rhs·r², so r = 4 gives lhs + 4·mhs + 16·rhs. Any other
        // FunctionID throws.
        var lambdaAtCR100Point = lambdaCoefficients.FunctionID switch
        {
            1 => lhs + (mhs * Math.Exp(rhs * Math.Log(pressureRatio))),
            2 => lhs + (pressureRatio * (mhs + (pressureRatio * rhs))),
            _ => throw new InvalidLambdaFunctionIdException(lambdaCoefficients.FunctionID),
        };

        // If no mechanical coefficient row matches the selected CR, this is null, and the CR
        // factor for function ids 1 and 2 falls back to 1.
        var mechanicalCrCoefficient = coefficients.MechanicalCRCoefficients.FirstOrDefault(x => x.CapacityRegulation == capacityRegulation);
        var lambdaCrFactorCoefficient = coefficients.LambdaCRFactorCoefficient;
        var lambdaCrFactor = CalculateLambdaCrFactor(
            functionId,
            capacityRegulation,
            pressureRatio,
            condensingTemperatureInC,
            mechanicalCrCoefficient,
            lambdaCrFactorCoefficient);

        return lambdaAtCR100Point * lambdaCrFactor;
    }

    /// <summary>
    /// Returns the multiplier applied to full-load lambda at part-load CR. Ids 1 and 2 use the
    /// mechanical row for the CR step as a polynomial in pressure ratio, and id 2 adds a
    /// temperature term. Ids 3 and 4 use the shared lambda CR-factor coefficients, and any other id
    /// gives 1.
    /// </summary>
    private static double CalculateLambdaCrFactor(
        int functionId,
        int selectedCr,
        double pressureRatio,
        double tC,
        MechanicalCRCoefficient? mechanicalCrCoefficient,
        LambdaCRFactorCoefficient lambdaCRFactorCoefficient)
    {
        // At full capacity no correction applies, whatever the function id.
        if (selectedCr == 100)
        {
            return 1;
        }

        switch (functionId)
        {
            case 1:
                if (mechanicalCrCoefficient == null)
                {
                    return 1;
                }
                return TordalioMath.Polynomial(new double[] { mechanicalCrCoefficient.C1, mechanicalCrCoefficient.C2 }, pressureRatio);
            case 2:
                if (mechanicalCrCoefficient == null)
                {
                    return 1;
                }
                return TordalioMath.Polynomial(new double[] { mechanicalCrCoefficient.C1, mechanicalCrCoefficient.C2, mechanicalCrCoefficient.C3, }, pressureRatio)
                    + (mechanicalCrCoefficient.C4 * tC);
            case 3:
                if (lambdaCRFactorCoefficient == null)
                {
                    return 1;
                }
                // The polynomial is evaluated at the CR percentage itself and divided by 100, so a
                // polynomial value of 100 gives a factor of 1.
                return TordalioMath.Polynomial(new double[] { lambdaCRFactorCoefficient.C1, lambdaCRFactorCoefficient.C2, lambdaCRFactorCoefficient.C3, lambdaCRFactorCoefficient.C4 }, selectedCr) / 100;
            case 4:
                // Factor 4 is linear in CR. It equals the pressure-ratio polynomial h at CR 25 and
                // 1 at CR 100, because grad·cr + c0 equals 1 + grad·(cr − 100). For h = 0.4 at CR
                // 50: grad = 0.008, c0 = 0.2, and the factor is 0.6.
                var hubValue = TordalioMath.Polynomial([lambdaCRFactorCoefficient.C1, lambdaCRFactorCoefficient.C2, lambdaCRFactorCoefficient.C3], pressureRatio);
                var grad = (1 - hubValue) / 75;
                var c0 = 1 - (grad * 100);

                return (grad * selectedCr) + c0;
            default:
                return 1;
        }
    }

    /// <summary>
    /// Scales NominalDisplacement/3600 by a speed ratio against nominal RPM. With an internal
    /// inverter the speed is MaxFrequency·60 times CR/100; for example, MaxFrequency 60, 2900 rpm
    /// and CR 50 give 3600/2900·0.5 ≈ 0.62, and the frequency argument is unused. Otherwise the
    /// speed is 2900 for a frequency of exactly 50 and 3500 for any other frequency, and CR does
    /// not enter.
    /// </summary>
    protected double CalculateIdealVolumeFlow(double frequency, FrequencyInverterType frequencyInverterType, int selectedCr)
    {
        var frequencyReferencePoint = frequency == 50 ? 2900.0 : 3500.0;

        // Missing product data defaults to 2900 rpm and a maximum frequency of 60.
        var nominalRPM = Product.NominalRPM ?? 2900;
        var displacement = Product.NominalDisplacement / 3600;
        var maxFrequency = Product.MaxFrequency ?? 60;

        return frequencyInverterType == FrequencyInverterType.INTERNAL
            ? (maxFrequency * 60 / nominalRPM) * (selectedCr / 100.0) * displacement
            : (frequencyReferencePoint / nominalRPM) * displacement;
    }

    private static double CalculateMassFlow(
        double volumeAtCompressorInlet,
        double idealVolumeFlow,
        double lambda)
    {
        // Ideal volume flow times lambda gives the delivered volume flow, and dividing by the
        // inlet volume turns that into mass flow.
        return idealVolumeFlow * lambda / volumeAtCompressorInlet;
    }

    private static double CalculatePowerConsumption(
        int functionId,
        ISystemConditions systemConditions,
        double idealVolumeFlow,
        int capacityRegulation,
        Coefficients coefficients)
    {
        // The same CR lookup as in CalculateLambda. A missing row stays null and is handled inside
        // the CR-factor methods.
        var mechanicalCrCoefficient = coefficients.MechanicalCRCoefficients.FirstOrDefault(coef => coef.CapacityRegulation == capacityRegulation);
        var powerCRFactorCoefficient = coefficients.PowerCRFactorCoefficient;
        var lambdaCRFactorCoefficient = coefficients.LambdaCRFactorCoefficient;

        var specificPowerConsumption = CalculateSpecificPowerConsumption(
            functionId,
            systemConditions,
            coefficients.SpecificPowerCoefficient,
            mechanicalCrCoefficient,
            powerCRFactorCoefficient!,
            lambdaCRFactorCoefficient,
            capacityRegulation);

        // Specific power is per unit of ideal volume flow, so multiplying by the flow gives the
        // total power.
        return specificPowerConsumption * idealVolumeFlow;
    }

    /// <summary>
    /// Evaluates a polynomial in evaporating temperature whose four coefficients are themselves
    /// four-coefficient polynomials in condensing temperature, all in °C. The result is multiplied
    /// by 1000·3600. CSVCompressor calls this directly to recompute power without the CR factor.
    /// </summary>
    protected static double CalculateNominalSpecificPowerConsumption(
        ISystemConditions systemConditions, SpecificPowerCoefficient coefficients)
    {
        var evaporatingTemperature = UnitConverter.KelvinToCelsius(systemConditions.EvaporatingTemperature);
        var condensingTemperature = UnitConverter.KelvinToCelsius(systemConditions.CondensingTemperature);

        var x1Coefficients = new double[] { coefficients.C1, coefficients.C2, coefficients.C3, coefficients.C4 };
        var x2Coefficients = new double[] { coefficients.C5, coefficients.C6, coefficients.C7, coefficients.C8 };
        var x3Coefficients = new double[] { coefficients.C9, coefficients.C10, coefficients.C11, coefficients.C12 };
        var x4Coefficients = new double[] { coefficients.C13, coefficients.C14, coefficients.C15, coefficients.C16 };
        var x1 = TordalioMath.Polynomial(x1Coefficients, condensingTemperature);
        var x2 = TordalioMath.Polynomial(x2Coefficients, condensingTemperature);
        var x3 = TordalioMath.Polynomial(x3Coefficients, condensingTemperature);
        var x4 = TordalioMath.Polynomial(x4Coefficients, condensingTemperature);

        var specificPowerConsumption = TordalioMath.Polynomial([x1, x2, x3, x4], evaporatingTemperature) * 1000 * 3600;

        return specificPowerConsumption;
    }

    private static double CalculateSpecificPowerConsumption(
        int functionId,
        ISystemConditions systemConditions,
        SpecificPowerCoefficient coefficients,
        MechanicalCRCoefficient? mechanicalCrCoefficient,
        PowerCRFactorCoefficient powerCRFactorCoefficient,
        LambdaCRFactorCoefficient lambdaCRFactorCoefficient,
        int capacityRegulation)
    {
        var nominalSpecificPowerConsumption = CalculateNominalSpecificPowerConsumption(systemConditions, coefficients);
        var powerConsumptionCrFactor = CalculatePowerConsumptionCrFactor(
            functionId,
            systemConditions,
            capacityRegulation,
            mechanicalCrCoefficient,
            powerCRFactorCoefficient,
            lambdaCRFactorCoefficient);

        return nominalSpecificPowerConsumption * powerConsumptionCrFactor;
    }

    /// <summary>
    /// Returns the multiplier applied to nominal specific power at part-load CR. Ids 1 and 2 use
    /// the mechanical row's C3-C4 and C5-C8, the coefficients that the lambda factor leaves unused.
    /// Ids 3 and 4 build a quadratic in how far the lambda CR factor deviates from 1.
    /// </summary>
    private static double CalculatePowerConsumptionCrFactor(
        int functionId,
        ISystemConditions systemConditions,
        int selectedCr,
        MechanicalCRCoefficient? mechanicalCrCoefficient,
        PowerCRFactorCoefficient? powerCRFactorCoefficient,
        LambdaCRFactorCoefficient? lambdaCRFactorCoefficient)
    {
        if (selectedCr == 100)
        {
            return 1;
        }

        var pressureRatio = systemConditions.HighPressure / systemConditions.LowPressure;

        switch (functionId)
        {
            case 1:
                if (mechanicalCrCoefficient == null)
                {
                    return 1;
                }
                return TordalioMath.Polynomial(new double[] { mechanicalCrCoefficient.C3, mechanicalCrCoefficient.C4 }, pressureRatio);
            case 2:
                if (mechanicalCrCoefficient == null)
                {
                    return 1;
                }
                return TordalioMath.Polynomial(new[] { mechanicalCrCoefficient.C5, mechanicalCrCoefficient.C6, mechanicalCrCoefficient.C7 }, pressureRatio)
                    + (mechanicalCrCoefficient.C8 * UnitConverter.KelvinToCelsius(systemConditions.CondensingTemperature));
            case 3:
            case 4:
                if (powerCRFactorCoefficient == null || lambdaCRFactorCoefficient == null)
                {
                    return 1;
                }

                // The coefficient terms take pressures in bar, while the pressure ratio stays
                // unitless.
                var pressureHighInBar = UnitConverter.PascalToBar(systemConditions.HighPressure);
                var pressureLowInBar = UnitConverter.PascalToBar(systemConditions.LowPressure);
                var lhs = powerCRFactorCoefficient.C1
                    + (powerCRFactorCoefficient.C2 / pressureRatio)
                    + (powerCRFactorCoefficient.C3 * pressureRatio)
                    + (powerCRFactorCoefficient.C4 * Math.Pow(pressureRatio, 2))
                    + (powerCRFactorCoefficient.C5 / pressureHighInBar)
                    + (powerCRFactorCoefficient.C6 * pressureHighInBar)
                    + (powerCRFactorCoefficient.C7 * Math.Pow(pressureHighInBar, 2))
                    + (powerCRFactorCoefficient.C8 * pressureLowInBar)
                    + (powerCRFactorCoefficient.C9 * Math.Pow(pressureLowInBar, 2))
                    + (powerCRFactorCoefficient.C10 * pressureHighInBar * pressureRatio);

                var mhs = powerCRFactorCoefficient.C11
                    + (powerCRFactorCoefficient.C12 / pressureRatio)
                    + (powerCRFactorCoefficient.C13 * pressureRatio)
                    + (powerCRFactorCoefficient.C14 * Math.Pow(pressureRatio, 2))
                    + (powerCRFactorCoefficient.C15 / pressureHighInBar)
                    + (powerCRFactorCoefficient.C16 * pressureHighInBar)
                    + (powerCRFactorCoefficient.C17 * Math.Pow(pressureHighInBar, 2));

                var rhs = (powerCRFactorCoefficient.C18 * pressureLowInBar)
                    + (powerCRFactorCoefficient.C19 * Math.Pow(pressureLowInBar, 2))
                    + (powerCRFactorCoefficient.C20 * pressureHighInBar * pressureRatio);

                // grad is the lambda CR factor minus 1. A lambda factor of 1 gives grad 0, and so
                // a power factor of exactly 1.
                var grad = CalculateLambdaCrFactor(
                               functionId,
                               selectedCr,
                               pressureRatio,
                               systemConditions.CondensingTemperature,
                               mechanicalCrCoefficient,
                               lambdaCRFactorCoefficient)
                           - 1;

                // Example: lhs = 0.5, mhs + rhs = 0.2 and a lambda factor of 0.6 give grad = −0.4,
                // so the factor is 1 − 0.2 + 0.032 = 0.832.
                return 1 + lhs * grad + (mhs + rhs) * Math.Pow(grad, 2);
            default:
                return 1;
        }
    }
}
