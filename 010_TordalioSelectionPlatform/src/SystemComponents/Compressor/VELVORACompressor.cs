/*
 * Computes a compressor operating point from polynomial fits stored on the product's coefficient
 * row for the current refrigerant and operating mode. Run derives geometric displacement from the
 * supply frequency, then power from a specific-power fit scaled by inverter and
 * capacity-regulation factors plus oil pump power, then current. A lambda factor built from
 * pressure ratio, inverter, capacity regulation and superheat turns displacement into mass flow.
 * The outlet state follows from inlet enthalpy plus power per unit mass flow. Inlet and Outlet
 * must hold the suction and discharge pressures before Run, and their states and mass flows are
 * its results.
 */
using Tordalio.FluidData.RefrigerantPoint;
using Tordalio.Selection.Platform.Compressor;
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.FrequencyInverters;
using Tordalio.Selection.Platform.Results;
using Tordalio.Selection.Platform.Utils;
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Domain.Models.BriroLixEntities.ProductCoefficients;
using Domain.Models.BriroLixEntities.ProductCoefficients.RelationAware;
using Domain.Models.SharedEntities;
using Domain.Records;
using Domain.Utils;

namespace Tordalio.Selection.Platform.SystemComponents.Compressor;

public class VELVORACompressor : ICompressor<CompressorSystemInput, CompressorSystemOutput> {
    #region Dependencies

    public required Product Product { get; init; }

    #endregion

    #region Public Outputs

    public double Frequency { get; set; }
    public double GeometricDisplacement { get; set; }
    public double PowerConsumption { get; set; }
    public double CurrentConsumption { get; set; }
    public double CosPhi { get; set; }
    public bool IsCapacityRegulationLow { get; set; }
    public IRefrigerantPoint? Inlet { get; set; }
    public IRefrigerantPoint? Outlet { get; set; }

    #endregion

    #region Run

    /// <summary>
    /// First throws if no product refrigerant matches both refrigerant code and operating mode.
    /// </summary>
    public Task<Result> Run(CompressorSystemInput input) {
        Coefficients coefficients = Product
                                    .ProductRefrigerants
                                    .First(x => x.Refrigerant.Code == input.Refrigerant.Code
                                                && x.OperatingMode == input.SystemConfig.OperatingMode).Coefficients;

        // Matches on refrigerant code only, and with no match the superheat correction stays off.
        var hasSuperheatCoefficients = Product.ProductRefrigerants.FirstOrDefault(r =>
            r.Refrigerant.Code.Equals(input.Refrigerant.Code))?.Refrigerant.HasSuperheatFactor ?? false;


        // Direct-on-line units use grid frequency and all others use the inverter frequency for
        // displacement. The Frequency output below always stores the inverter setting.
        double frequency = input.FrequencyInverter.Type == FrequencyInverterType.DOL ? input.ElectricGrid.Frequency : input.FrequencyInverter.Frequency;

        double lowPressure = Inlet!.Pressure;
        double highPressure = Outlet!.Pressure;
        // T0 and TC are handled as kelvin; every fit helper converts them to Celsius first.
        var operatingPoint = new OperatingPoint(input.OperatingPoint.T0, input.OperatingPoint.TC);

        Frequency = input.FrequencyInverter.Frequency;
        GeometricDisplacement = GetIdealVolumeFlow(frequency, input.FrequencyInverter.Type);
        PowerConsumption = GetPowerConsumption(
            input.FrequencyInverter,
            operatingPoint,
            lowPressure,
            highPressure,
            GeometricDisplacement,
            input.Refrigerant.IsRefrigerantCO2,
            coefficients,
            input.CompressorData.CapacityRegulation
        );

        Result<double> currentConsumptionResult = FrequencyInverter.GetCurrentConsumption(
            input.Refrigerant.Code,
            input.FrequencyInverter,
            input.CompressorData,
            Product.ProductName,
            PowerConsumption,
            coefficients.CurrentCoefficient,
            coefficients.AsyncMotorWithInverter,
            input.ElectricGrid);

        // A current failure returns before the outlet state and mass flows are written, so Inlet
        // and Outlet keep their previous values.
        if (currentConsumptionResult.IsFailure)
            return Task.FromResult(Result.Failure(currentConsumptionResult.Error));

        CurrentConsumption = currentConsumptionResult.Value;

        double lambda = GetLambda(
            input.FrequencyInverter,
            operatingPoint,
            lowPressure, highPressure,
            Inlet!.Temperature,
            hasSuperheatCoefficients,
            coefficients,
            input.CompressorData.CapacityRegulation
        );

        // Calculate mass flow
        double volumeFlow = 1.0 / Inlet.Volume * GeometricDisplacement * lambda;

        // volumeFlow above is displacement × lambda divided by specific volume, which is a mass
        // flow. Power divided by it is the enthalpy rise per unit mass; for example, 10000 over
        // 0.5 adds 20000 to the inlet enthalpy.
        double specificEnthalpy = Inlet.Enthalpy + PowerConsumption / volumeFlow;
        Outlet.UpdateByPressureAndEnthalpy(highPressure, specificEnthalpy);

        CosPhi = FrequencyInverter.GetCosPhi(input.FrequencyInverter.Type, input.ElectricGrid, CurrentConsumption, PowerConsumption);

        // Derived from cylinder count, user mode, series and regulation setting, and it only feeds
        // the output.
        IsCapacityRegulationLow = CRUtils.IsCapacityRegulationLow(
            Product.NumberOfCylinders,
            input.Settings.UserMode,
            Product.Series,
            input.CompressorData.CapacityRegulation
        );

        // The same mass flow is set on both ends, because no side stream is modelled here.
        Outlet.MassFlow = volumeFlow;
        Inlet.MassFlow = volumeFlow;

        return Task.FromResult(Result.Success());
    }

    #endregion

    #region WriteOutput

    /// <summary>
    /// Oil volume flow is not written by this model, unlike the wrappers around CSCompressor.
    /// </summary>
    public void WriteOutput(CompressorSystemOutput output) {
        output.CompressorName = Product.ProductName;
        output.Frequency = Frequency;
        output.MassFlow = Outlet!.MassFlow;
        output.DGT = Outlet.Temperature;
        output.GeometricDisplacement = GeometricDisplacement;
        output.PowerConsumption = PowerConsumption;
        output.CurrentConsumption = CurrentConsumption;
        output.CosPhi = CosPhi;
        output.IsCapacityRegulationLow = IsCapacityRegulationLow;
    }

    #endregion

    #region Private Functions

    #region Power Consumption

    /// <summary>
    /// Inverter-adjusted power, computed from specific power and the actual displacement relative
    /// to NominalDisplacement, plus oil pump power.
    /// </summary>
    private double GetPowerConsumption(
        FrequencyInverterConfig frequencyInverter,
        OperatingPoint operatingPoint,
        double lowPressure,
        double highPressure,
        double idealVolumeFlow,
        bool isRefrigerantCO2,
        Coefficients coefficients,
        double capacityRegulation
    ) {
        double specificPowerConsumption = GetSpecificPowerConsumption(
            frequencyInverter,
            operatingPoint,
            lowPressure,
            highPressure,
            isRefrigerantCO2,
            coefficients,
            capacityRegulation
        );

        double powerConsumption = FrequencyInverter.GetPowerConsumption(
            frequencyInverter,
            specificPowerConsumption,
            idealVolumeFlow,
            Product.NominalDisplacement
        );

        double powerConsumptionOilPump = GetOilPumpPowerConsumption(frequencyInverter, coefficients.PowerOilPumpCoefficient);
        return powerConsumption + powerConsumptionOilPump;
    }

    /// <summary>
    /// Raw fit × inverter factor (from the pressures) × capacity-regulation factor, with each
    /// factor scaling the result multiplicatively.
    /// </summary>
    private double GetSpecificPowerConsumption(
        FrequencyInverterConfig frequencyInverter,
        OperatingPoint operatingPoint,
        double lowPressure,
        double highPressure,
        bool isRefrigerantCO2,
        Coefficients coefficients,
        double capacityRegulation
    ) {
        double rawSpecificPowerConsumption = CalculateSpecificPowerConsumption(
            operatingPoint,
            coefficients.SpecificPowerCoefficient
        );

        double powerConsumptionFactor = FrequencyInverter.GetPowerConsumptionFactor(
            frequencyInverter,
            lowPressure,
            highPressure,
            coefficients.PowerFICoefficient,
            isRefrigerantCO2
        );


        double capacityRegulationFactor = CapacityRegulationFactor.GetCapacityRegulationFactor(
            rawSpecificPowerConsumption,
            operatingPoint,
            capacityRegulation,
            Product,
            coefficients.PowerCRCoefficients
        );


        return rawSpecificPowerConsumption * powerConsumptionFactor * capacityRegulationFactor;
    }

    /// <summary>
    /// Two-level fit: each group of four coefficients is evaluated as a polynomial in condensing
    /// °C, and the four results form a polynomial in evaporating °C. The value is then multiplied
    /// by 1000 and 3600.
    /// </summary>
    private static double CalculateSpecificPowerConsumption(
        OperatingPoint operatingPoint,
        SpecificPowerCoefficient coefficients
    ) {
        double evaporatorTemperature = UnitConverter.KelvinToCelsius(operatingPoint.T0);
        double condensingTemperature = UnitConverter.KelvinToCelsius(operatingPoint.TC);

        double[] polynomial1 = [coefficients.C1, coefficients.C2, coefficients.C3, coefficients.C4];
        double[] polynomial2 = [coefficients.C5, coefficients.C6, coefficients.C7, coefficients.C8];
        double[] polynomial3 = [coefficients.C9, coefficients.C10, coefficients.C11, coefficients.C12];
        double[] polynomial4 = [coefficients.C13, coefficients.C14, coefficients.C15, coefficients.C16];

        var result1 = TordalioMath.Polynomial(polynomial1, condensingTemperature);
        var result2 = TordalioMath.Polynomial(polynomial2, condensingTemperature);
        var result3 = TordalioMath.Polynomial(polynomial3, condensingTemperature);
        var result4 = TordalioMath.Polynomial(polynomial4, condensingTemperature);

        double[] finalPolynomial = [result1, result2, result3, result4];
        return TordalioMath.Polynomial(finalPolynomial, evaporatorTemperature) * 1000.0 * 3600.0;
    }

    /// <summary>
    /// Non-zero only for VFD inverters with coefficients, as a two-coefficient polynomial in
    /// inverter frequency; every other case returns 0.
    /// </summary>
    private static double GetOilPumpPowerConsumption(FrequencyInverterConfig frequencyInverter, PowerOilPumpCoefficient? coefficients) {
        if (coefficients is null || frequencyInverter.Type != FrequencyInverterType.VFD) return 0.0;

        return TordalioMath.Polynomial(
            [
                coefficients.C1,
                coefficients.C2
            ],
            frequencyInverter.Frequency
        );
    }

    #endregion

    #region Lambda

    /// <summary>
    /// Lambda is the pressure-ratio term × inverter factor × capacity-regulation factor × superheat
    /// factor, so a missing correction contributes 1.
    /// </summary>
    private double GetLambda(
        FrequencyInverterConfig frequencyInverter,
        OperatingPoint operatingPoint,
        double lowPressure,
        double highPressure,
        double compressorInletTemperature,
        bool isRefrigerantSuperheatDependent,
        Coefficients coefficients,
        double capacityRegulation
    ) {
        LambdaCoefficient lambdaCoefficient = coefficients.LambdaCoefficient;
        double condensingTemperature = UnitConverter.KelvinToCelsius(operatingPoint.TC);

        // Each of the three fit parameters is a quadratic in condensing °C, written in Horner form
        // a + t(b + t·c).
        double lambdaPressureRatioC1 = lambdaCoefficient.C1
                                       + condensingTemperature * (lambdaCoefficient.C2 + condensingTemperature *
                                           lambdaCoefficient.C3);
        double lambdaPressureRatioC2 = lambdaCoefficient.C4
                                       + condensingTemperature * (lambdaCoefficient.C5 + condensingTemperature *
                                           lambdaCoefficient.C6);
        double lambdaPressureRatioExponent = lambdaCoefficient.C7
                                             + condensingTemperature * (lambdaCoefficient.C8 + condensingTemperature *
                                                 lambdaCoefficient.C9);

        // With r = high/low pressure, ID 1 gives C1 + C2·r^E via exp(E·ln r) and ID 2 gives C1 +
        // r(C2 + r·E). Example for ID 2: r = 4, C1 = 1, C2 = −0.05, E = 0 give 0.8. Other IDs
        // throw InvalidLambdaFunctionIdException.
        double pressureRatioLambda = lambdaCoefficient.FunctionID switch {
            1 => lambdaPressureRatioC1
                 + lambdaPressureRatioC2 * Math.Exp(lambdaPressureRatioExponent * Math.Log(highPressure / lowPressure)),
            2 => lambdaPressureRatioC1
                 + highPressure / lowPressure
                 * (lambdaPressureRatioC2 + highPressure / lowPressure * lambdaPressureRatioExponent),
            _ => throw new InvalidLambdaFunctionIdException(lambdaCoefficient.FunctionID)
        };


        // Without inverter lambda coefficients there is no inverter correction.
        double fiFactor = coefficients.LambdaFICoefficient == null
            ? 1.0
            : FrequencyInverter.GetFILambdaFactor(frequencyInverter, coefficients.LambdaFICoefficient);


        double crFactor = GetCRLambdaFactor(capacityRegulation);


        // Applied only when the refrigerant flags superheat dependence and coefficients exist, and
        // the reference inlet temperature is passed in kelvin.
        double superheatFactor = !isRefrigerantSuperheatDependent
                                 || coefficients.SuperheatCoefficient == null
            ? 1.0
            : GetSuperheatLambdaFactor(
                operatingPoint,
                compressorInletTemperature,
                293.15,
                coefficients.SuperheatCoefficient
            );

        return pressureRatioLambda * fiFactor * crFactor * superheatFactor;
    }

    /// <summary>
    /// Products other than six-cylinder Amw use position / 100, so a position of 50 gives 0.5.
    /// </summary>
    private double GetCRLambdaFactor(double capacityRegulationPosition) {
        var isSeriesAmwith6Cylinders = Product is {
            NumberOfCylinders: 6,
            Series: Series.Amw
        };

        if (!isSeriesAmwith6Cylinders)
            return capacityRegulationPosition / 100.0;

        // Six-cylinder Amw products use a piecewise map. Band ends: 17 → 0.165, 33 → 32·0.165/16 =
        // 0.33, 75 → 0.75, 83 → (6.225 + 0.375)/8 = 0.825, 100 → (17.5 − 0.5)/17 = 1.0.
        return capacityRegulationPosition switch {
            <= 17.0 => capacityRegulationPosition * 0.165 / 17.0,
            <= 33.0 => (capacityRegulationPosition - 1) * 0.165 / 16.0,
            <= 75.0 => capacityRegulationPosition / 100.0,
            <= 83.0 => (capacityRegulationPosition * 0.075 + 0.375) / 8.0,
            _ => (capacityRegulationPosition * 0.175 - 0.5) / 17.0
        };
    }

    private static double GetSuperheatLambdaFactor(
        OperatingPoint operatingPoint,
        double compressorInletTemperature,
        double lambdaSuperheatCompressorInletTempReference,
        SuperheatCoefficient coefficients
    ) {
        // All four temperatures are converted to °C before evaluating the fit.
        double evaporatorTemperature = UnitConverter.KelvinToCelsius(operatingPoint.T0);
        double condensingTemperature = UnitConverter.KelvinToCelsius(operatingPoint.TC);
        double inletTemperature = UnitConverter.KelvinToCelsius(compressorInletTemperature);
        double refTemperature = UnitConverter.KelvinToCelsius(lambdaSuperheatCompressorInletTempReference);

        // tempVal1 to tempVal4 are cubics in condensing °C in Horner form, and they are combined
        // as a cubic in evaporating °C.
        double tempVal1 = coefficients.C1 + condensingTemperature * (coefficients.C2 +
                                                                     condensingTemperature * (coefficients.C3 +
                                                                         condensingTemperature * coefficients.C4));
        double tempVal2 = coefficients.C5 + condensingTemperature * (coefficients.C6 +
                                                                     condensingTemperature * (coefficients.C7 +
                                                                         condensingTemperature * coefficients.C8));
        double tempVal3 = coefficients.C9 + condensingTemperature
                                          * (coefficients.C10
                                             + condensingTemperature * (coefficients.C11
                                                                        + condensingTemperature * coefficients.C12));
        double tempVal4 = coefficients.C13 + condensingTemperature * (coefficients.C14 + condensingTemperature *
                                                                      (coefficients.C15 + condensingTemperature *
                                                                          coefficients.C16)
        );

        double finalPolynomial = tempVal1 + evaporatorTemperature * (tempVal2 +
                                                                     evaporatorTemperature * (tempVal3 +
                                                                         evaporatorTemperature * tempVal4));

        // Linear in the inlet-temperature offset: at the reference temperature the factor is
        // exactly 1, and the fit supplies the slope per degree.
        return 1.0 + finalPolynomial * (inletTemperature - refTemperature);
    }

    #endregion

    #region Volume Flow

    /// <summary>
    /// Nominal displacement is per hour, so divide by 3600 for per second. A null NominalRPM
    /// becomes 1450.
    /// </summary>
    private double GetIdealVolumeFlow(
        double frequency,
        FrequencyInverterType frequencyInverterType) {
        // Example: a displacement of 360 gives 0.1 per second. An integrated inverter at 40 Hz
        // then gives 40/50 × 0.1 = 0.08.
        double nominalIdealVolumeFlow = Product.NominalDisplacement / 3600.0;
        double nominalRPM = Product.NominalRPM ?? 1450;


        if (frequencyInverterType == FrequencyInverterType.IntegratedFrequencyInverter) {
            return frequency / 50.0 * nominalIdealVolumeFlow;
        }

        // Outside the integrated-inverter case, exactly 50 or 60 Hz scales by 1450 or 1750 over
        // NominalRPM, and any other frequency scales linearly from 50 Hz. Example: 60 Hz with
        // NominalRPM 1450 gives 1750/1450 × 0.1 ≈ 0.121.
        return frequency switch {
            50 => 1450.0 / nominalRPM * nominalIdealVolumeFlow,
            60 => 1750.0 / nominalRPM * nominalIdealVolumeFlow,
            _ => frequency / 50.0 * nominalIdealVolumeFlow
        };
    }

    #endregion

    #endregion
}
