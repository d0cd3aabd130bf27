/*
 * Calculates one operating state of a VELVORA compressor from the product's coefficient sets, and
 * writes the result back into the inlet and outlet refrigerant points. Run works in a fixed order.
 * It first finds the volume flow from nominal displacement and frequency. It then finds the power
 * from a specific-power polynomial, corrected for the frequency inverter and capacity regulation,
 * plus an oil pump term. Current is found from that power. The mass flow comes from a volumetric
 * efficiency factor lambda applied to the inlet volume, and the outlet state follows from the
 * enthalpy rise. WriteOutput only copies the values that Run stored in the properties.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.Compressor;
using Tordalio.Selection.Platform.Utils;
using Domain;
using Domain.Exceptions;
using Domain.Models;
using Domain.Records;
using Domain.Results;
using Domain.Utils;
using Tordalio.Selection.Platform.VELVORA.CapacityRegulation;
using Tordalio.Selection.Platform.FrequencyInverters;
using Tordalio.Selection.Platform.VELVORA.FrequencyInverters;
using Domain.Models.BriroLixEntities;
using Domain.Models.BriroLixEntities.ProductCoefficients;
using Domain.Models.SharedEntities;

namespace Tordalio.Selection.Platform.VELVORA.Compressor;

public partial class VELVORACompressor : ICompressor<CompressorSystemInput, CompressorSystemOutput>
{
    /// <summary>
    /// Set from ProductRefrigerant in the constructor; it supplies the nominal displacement and
    /// speed, product name, series and cylinder count used throughout the calculation.
    /// </summary>
    internal readonly Product Product;

    public ProductRefrigerant ProductRefrigerant { get; init; }

    /// <summary>
    /// Run overwrites these results on every call. When the current calculation fails, Frequency,
    /// GeometricDisplacement and PowerConsumption are already new, while the other properties keep
    /// their earlier values.
    /// </summary>
    public double Frequency { get; set; }
    public double GeometricDisplacement { get; set; }
    public double PowerConsumption { get; set; }
    public double CurrentConsumption { get; set; }
    public double CosPhi { get; set; }
    public bool IsCapacityRegulationLow { get; set; }

    /// <summary>
    /// Run reads the pressure, temperature, volume and enthalpy of Inlet, and the pressure of
    /// Outlet as the high pressure. It then moves Outlet to the calculated state.
    /// </summary>
    public IRefrigerantPoint Inlet { get; set; }
    public IRefrigerantPoint Outlet { get; set; }

    public VELVORACompressor(ProductRefrigerant productRefrigerant, IRefrigerantPoint inlet, IRefrigerantPoint outlet)
    {
        ProductRefrigerant = productRefrigerant;
        Product = productRefrigerant.Product;
        Inlet = inlet;
        Outlet = outlet;
    }

    public virtual Task<Result> Run(CompressorSystemInput input)
    {
        // Without a coefficient set no calculation is attempted; Run throws instead of returning a
        // failed Result.
        var coefficients = ProductRefrigerant.Coefficients
            ?? throw new NotImplementedException("Coefficients missing");

        // The superheat correction of lambda is applied only when the refrigerant carries this
        // flag; a missing refrigerant counts as false.
        bool isRefrigerantSuperheatDependent = ProductRefrigerant.Refrigerant?.HasSuperheatFactor ?? false;

        // volume flow calculation
        double frequency = input.FrequencyInverter.Type == FrequencyInverterType.WITHOUT
            ? input.ElectricGrid.Frequency.HzToInt()
            : input.FrequencyInverter.Frequency;

        // Low and high pressure come from the refrigerant points, while the temperatures of the
        // operating point come from the input. Both must describe the same state.
        double lowPressure = Inlet.Pressure;
        double highPressure = Outlet.Pressure;

        OperatingPoint operatingPoint = new(input.OperatingPoint.T0, input.OperatingPoint.TC);

        // Frequency keeps the inverter setting even when there is no inverter, whereas the local
        // frequency used for displacement falls back to the grid frequency.
        Frequency = input.FrequencyInverter.Frequency;
        // Must run before the power calculation, which receives this volume flow.
        GeometricDisplacement = GetIdealVolumeFlow(frequency, input.FrequencyInverter.Type);

        // power consumption
        PowerConsumption = GetPowerConsumption(
            input.FrequencyInverter, operatingPoint, lowPressure, highPressure, GeometricDisplacement, input.Refrigerant.IsRefrigerantCO2, coefficients, input.CompressorData.CapacityRegulation);

        // Must follow the power calculation, because GetCurrentConsumption reads the
        // PowerConsumption property.
        Result<double> currentConsumptionResult = GetCurrentConsumption(input, coefficients);

        if (currentConsumptionResult.IsFailure)
        {
            // Returning here leaves the outlet state and both mass flows untouched.
            return Task.FromResult<Result>(Result.Failure(currentConsumptionResult.Error));
        }

        CurrentConsumption = currentConsumptionResult.Value;

        // mass flow calculation
        double lambda = GetLambda(
            input.FrequencyInverter, operatingPoint, lowPressure, highPressure, Inlet.Temperature, isRefrigerantSuperheatDependent, coefficients, input.CompressorData.CapacityRegulation);

        // Mass flow is displacement times lambda divided by specific volume. For example, 0.01
        // m³/s with lambda 0.8 and an inlet volume of 0.05 m³/kg gives 0.16 kg/s.
        double massFlow = 1 / Inlet.Volume * GeometricDisplacement * lambda;

        // enthalpy calculation
        double outletEnthalpy = Inlet.Enthalpy + PowerConsumption / massFlow;
        // The whole shaft power is added to the refrigerant as enthalpy. For example, 8000 W at
        // 0.16 kg/s raises the enthalpy by 50000 per kg.
        Outlet.UpdateByPressureAndEnthalpy(highPressure, outletEnthalpy);

        // Needs both the current and the power from above, so it cannot move earlier.
        CosPhi = FrequencyInverter.GetCosPhi(input.FrequencyInverter.Type, input.ElectricGrid, CurrentConsumption, PowerConsumption);
        IsCapacityRegulationLow = CRUtils.IsCapacityRegulationLow(Product.NumberOfCylinders, input.Settings.UserMode, Product.Series, input.CompressorData.CapacityRegulation);

        // Inlet and outlet carry the same mass flow.
        Outlet.MassFlow = massFlow;
        Inlet.MassFlow = massFlow;

        return Task.FromResult<Result>(Result.Success());
    }

    public void WriteOutput(CompressorSystemOutput output)
    {
        // Call this only after a successful Run. DGT is the outlet temperature that resulted from
        // the outlet update in Run.
        output.CompressorName = Product.ProductName;

        output.Frequency = Frequency;
        output.CondenserMassFlow = Outlet.MassFlow;
        output.DGT = Outlet.Temperature;

        output.GeometricDisplacement = GeometricDisplacement;
        output.PowerConsumption = PowerConsumption;
        output.CurrentConsumption = CurrentConsumption;
        output.CosPhi = CosPhi;

        output.IsCapacityRegulationLow = IsCapacityRegulationLow;
    }

    /// <summary>
    /// Passes through any failure from the inverter current calculation. With an internal inverter,
    /// it then compares the current with the product's maximum at the set frequency.
    /// </summary>
    private Result<double> GetCurrentConsumption(CompressorSystemInput input, Coefficients coefficients)
    {
        // compressor current consumption
        Result<double> currentConsumptionResult = FrequencyInverter.GetCurrentConsumption(input.Refrigerant.Code, input.FrequencyInverter,
            input.CompressorData, Product.ProductName, PowerConsumption, coefficients.CurrentCoefficient, coefficients.AsyncMotorWithInverter, input.ElectricGrid);

        if (currentConsumptionResult.IsFailure)
        {
            return currentConsumptionResult;
        }

        // checking the current
        if (input.FrequencyInverter.Type == FrequencyInverterType.INTERNAL
            && VarispeedCurrentValidator.IsMaxCurrentExceeded(Product.ProductName, currentConsumptionResult.Value, input.FrequencyInverter.Frequency))
        {
            // The error converts into a failed Result<double>, so Run returns it without setting
            // CurrentConsumption.
            return new MaxCurrentExceededInFiError();
        }

        return currentConsumptionResult;
    }

    #region Power consumption calculation

    /// <summary>
    /// Total power is the specific power scaled by the inverter helper from ideal volume flow and
    /// nominal displacement, plus the oil pump power, which is zero in most configurations.
    /// </summary>
    private double GetPowerConsumption(FrequencyInverterConfig frequencyInverter, OperatingPoint operatingPoint, double lowPressure,
        double highPressure, double idealVolumeFlow, bool isRefrigerantCO2, Coefficients coefficients, double capacityRegulation)
    {
        double specificPowerConsumption = GetSpecificPowerConsumption(frequencyInverter, operatingPoint, lowPressure, highPressure,
            isRefrigerantCO2, coefficients, capacityRegulation);

        double powerConsumption = FrequencyInverter.GetPowerConsumption(
            frequencyInverter, specificPowerConsumption, idealVolumeFlow, Product.NominalDisplacement);

        // Oil pump
        double oilPumpPowerConsumption = GetOilPumpPowerConsumption(frequencyInverter, coefficients.PowerOilPumpCoefficient);

        return powerConsumption + oilPumpPowerConsumption;
    }

    /// <returns>specific power consumption in w/m³/h</returns>
    private double GetSpecificPowerConsumption(FrequencyInverterConfig frequencyInverter, OperatingPoint operatingPoint,
        double lowPressure, double highPressure, bool isRefrigerantCO2, Coefficients coefficients, double capacityRegulation)
    {
        // The specific power from the polynomial is multiplied by an inverter factor from the
        // pressures and a capacity regulation factor.
        double specificPowerConsumption = CalculateSpecificPowerConsumption(operatingPoint, coefficients.SpecificPowerCoefficient);

        double powerConsumptionFactor = FrequencyInverter.GetPowerConsumptionFactor(
             frequencyInverter, lowPressure, highPressure, coefficients.PowerFICoefficient, isRefrigerantCO2);

        double capacityRegulationFactor = CapacityRegulationFactor.GetCapacityRegulationFactor(
            specificPowerConsumption, operatingPoint, capacityRegulation, this.Product, coefficients.PowerCRCoefficients);

        return specificPowerConsumption * powerConsumptionFactor * capacityRegulationFactor;
    }

    /// <summary>
    /// Uses sixteen coefficients in four groups. Each group is a polynomial in condensing
    /// temperature, and the four results then serve as the coefficients of a polynomial in
    /// evaporating temperature.
    /// </summary>
    private static double CalculateSpecificPowerConsumption(OperatingPoint operatingPoint, SpecificPowerCoefficient coefficients)
    {
        // to Celsius
        double evaporatingTemperature = UnitConverter.KelvinToCelsius(operatingPoint.T0);
        double condensingTemperature = UnitConverter.KelvinToCelsius(operatingPoint.TC);

        double[] polynomialPowerConsumption =
        [
            coefficients.C1,
            coefficients.C2,
            coefficients.C3,
            coefficients.C4,
        ];

        double[] polynomialX1Factor =
        [
            coefficients.C5,
            coefficients.C6,
            coefficients.C7,
            coefficients.C8,
        ];

        double[] polynomialX2Factor =
        [
            coefficients.C9,
            coefficients.C10,
            coefficients.C11,
            coefficients.C12,
        ];

        double[] polynomialX1X2Factor =
        [
            coefficients.C13,
            coefficients.C14,
            coefficients.C15,
            coefficients.C16,
        ];

        // All four sub-polynomials use the condensing temperature; only the final evaluation uses
        // the evaporating temperature.
        double powerConsumption = TordalioMath.Polynomial(polynomialPowerConsumption, condensingTemperature);
        double x1Factor = TordalioMath.Polynomial(polynomialX1Factor, condensingTemperature);
        double x2Factor = TordalioMath.Polynomial(polynomialX2Factor, condensingTemperature);
        double x1x2Factor = TordalioMath.Polynomial(polynomialX1X2Factor, condensingTemperature);

        // The order here fixes which condensing-temperature result goes with which power of the
        // evaporating temperature.
        double[] polynomialEvaporationTemperature =
        [
            powerConsumption, x1Factor, x2Factor, x1x2Factor
        ];

        // conversion to W/m³/h
        return TordalioMath.Polynomial(polynomialEvaporationTemperature, evaporatingTemperature) * 1000 * 3600;
    }

    /// <summary>
    /// Oil pump power is non-zero only with an internal inverter and a coefficient set. It is then
    /// a two-coefficient polynomial in the inverter frequency.
    /// </summary>
    private static double GetOilPumpPowerConsumption(FrequencyInverterConfig frequencyInverter, PowerOilPumpCoefficient? coefficients)
    {
        if (coefficients == null || frequencyInverter.Type != FrequencyInverterType.INTERNAL)
        {
            return 0.0;
        }

        double[] polynomial =
        [
            coefficients.C1,
            coefficients.C2
        ];

        return TordalioMath.Polynomial(polynomial, frequencyInverter.Frequency);
    }

    #endregion

    #region Mass flow calculation

    /// <returns>Lambda factor</returns>
    private double GetLambda(FrequencyInverterConfig frequencyInverter, OperatingPoint operatingPoint, double lowPressure,
        double highPressure, double compressorInletTemperature, bool isRefrigerantSuperheatDependent, Coefficients coefficients, double capacityRegulation)
    {
        // Each group of three coefficients forms a quadratic in condensing temperature, in °C,
        // written in Horner form.
        LambdaCoefficient lambda = coefficients.LambdaCoefficient;

        double condensingTemperature = UnitConverter.KelvinToCelsius(operatingPoint.TC);

        double x0 = lambda.C1 + condensingTemperature * (lambda.C2 + condensingTemperature * lambda.C3);
        double x1 = lambda.C4 + condensingTemperature * (lambda.C5 + condensingTemperature * lambda.C6);
        double x2 = lambda.C7 + condensingTemperature * (lambda.C8 + condensingTemperature * lambda.C9);

        // Function 1 is x0 + x1·(pH/pL)^x2, since exp(x2·ln r) equals r^x2. Function 2 is a
        // quadratic in the pressure ratio r. Any other ID throws.
        double lambdaCalculated = lambda.FunctionID switch
        {
            1 => x0 + x1 * Math.Exp(x2 * Math.Log(highPressure / lowPressure)),
            2 => x0 + highPressure / lowPressure * (x1 + highPressure / lowPressure * x2),
            _ => throw new InvalidLambdaFunctionIdException(lambda.FunctionID),
        };

        double lambdaFactor = lambdaCalculated;

        // frequency inverter
        double fiFactor = coefficients.LambdaFICoefficient == null
            ? 1.0  // no frequency inverter or no corrections for frequency inverter
            : FrequencyInverter.GetFILambdaFactor(frequencyInverter, coefficients.LambdaFICoefficient);

        // capacity regulation
        double crFactor = GetCRLambdaFactor(capacityRegulation);

        // superheat factor
        double superheatFactor = coefficients.SuperheatCoefficient == null || !isRefrigerantSuperheatDependent
            ? 1.0
            : GetSuperheatLambdaFactor(operatingPoint, compressorInletTemperature,
                293.15, coefficients.SuperheatCoefficient);

        // Lambda is the product of the four factors. At 50 % capacity regulation outside the
        // special series, crFactor is 0.5, which halves the mass flow.
        return lambdaFactor * fiFactor * crFactor * superheatFactor;
    }

    /// <summary>
    /// Compute Capacity Regulation Factor for Lambda
    /// </summary>
    /// <param name="capacityRegulationPosition">Capacity regulation Values</param>
    /// <returns>A double Value containing capacity regulation Factor for Lambda</returns>
    private double GetCRLambdaFactor(double capacityRegulationPosition)
    {
        var is22CylndrAndOilClass7 = this.Product.Series == Series.metabim2;
        // Only six-cylinder products of series metabim2 use the piecewise mapping. Its segments
        // give 17 → 0.165, 33 → 0.33, 75 → 0.75, 83 → 0.825 and 100 → 1.0.
        if ((this.Product.NumberOfCylinders == 6 && is22CylndrAndOilClass7))
        {
            var capacityFactor = capacityRegulationPosition switch
            {
                <= 17 => (capacityRegulationPosition * 0.165d) / 17d,
                > 17 and <= 33 => ((capacityRegulationPosition - 1d) * 0.165d) / 16d,
                > 33 and <= 75 => capacityRegulationPosition / 100,
                > 75 and <= 83 => ((capacityRegulationPosition * 0.075d) + 0.375d) / 8d,
                _ => ((capacityRegulationPosition * 0.175d) - 0.5d) / 17d,
            };

            return capacityFactor;
        }
        else
        {
            // For all other products the position is a plain percentage, so 100 gives 1.0 and 66
            // gives 0.66.
            return capacityRegulationPosition / 100;
        }
    }

    /// <summary>
    /// The reference temperature is 293.15 K, which is 20 °C after conversion. An inlet at exactly
    /// that temperature gives a factor of 1.
    /// </summary>
    private static double GetSuperheatLambdaFactor(OperatingPoint operatingPoint, double compressorInletTemperature, double lambdaSuperheatCompressorInletTempReference,
        SuperheatCoefficient coefficients)
    {
        // to Celsius
        double evaporatingTemperature = UnitConverter.KelvinToCelsius(operatingPoint.T0);
        double condensingTemperature = UnitConverter.KelvinToCelsius(operatingPoint.TC);
        double inletTemperature = UnitConverter.KelvinToCelsius(compressorInletTemperature);
        double referenceTemperature = UnitConverter.KelvinToCelsius(lambdaSuperheatCompressorInletTempReference);

        // coefficient calculation
        double k0 = coefficients.C1 + condensingTemperature *
            (coefficients.C2 + condensingTemperature *
                (coefficients.C3 + condensingTemperature * coefficients.C4));

        // k0 to k3 are cubics in condensing temperature. They then become the coefficients of a
        // cubic in evaporating temperature, which gives k4.
        double k1 = coefficients.C5 + condensingTemperature *
            (coefficients.C6 + condensingTemperature *
                (coefficients.C7 + condensingTemperature * coefficients.C8));

        double k2 = coefficients.C9 + condensingTemperature *
            (coefficients.C10 + condensingTemperature *
                (coefficients.C11 + condensingTemperature * coefficients.C12));

        double k3 = coefficients.C13 + condensingTemperature *
            (coefficients.C14 + condensingTemperature *
                (coefficients.C15 + condensingTemperature * coefficients.C16));

        // evaporation temperature factor
        double k4 = k0 + evaporatingTemperature *
            (k1 + evaporatingTemperature *
                (k2 + evaporatingTemperature * k3));

        // The correction is linear in the distance from the reference. For example, k4 = 0.002 and
        // an inlet 10 K above the reference give 1.02.
        double superheatFactor = 1.0 + k4 * (inletTemperature - referenceTemperature);

        return superheatFactor;
    }

    #endregion

    #region frequency

    /// <summary>
    /// Dividing by 3600 turns the hourly nominal displacement into a per-second flow. If NominalRPM
    /// is missing, 1450 is assumed.
    /// </summary>
    protected double GetIdealVolumeFlow(double frequency, FrequencyInverterType frequencyInverterType)
    {
        double volumeFlow = Product.NominalDisplacement / 3600;

        // nominal rpm is used, otherwise 1450 rpm and 50 hz as default in the old selection
        int rpm = Product.NominalRPM ?? 1450;

        // An external inverter always scales by frequency over the 50 Hz value, so 40 Hz gives 0.8
        // of the flow. Without an inverter, an exact grid frequency uses the speed ratio instead:
        // 60 Hz with 1450 rpm gives 1750/1450 ≈ 1.207 times. Any other frequency falls back to
        // linear scaling.
        double factor = frequencyInverterType switch
        {
            FrequencyInverterType.EXTERNAL
                => frequency / (int)GridFrequency.Hz50 * volumeFlow,
            _ => frequency switch
            {
                (int)GridFrequency.Hz50 => 1450d / rpm * volumeFlow,
                (int)GridFrequency.Hz60 => 1750d / rpm * volumeFlow,
                _ => frequency / (int)GridFrequency.Hz50 * volumeFlow
            }
        };

        return factor;
    }

    #endregion
}
