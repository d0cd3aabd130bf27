/*
 * Calculates one compressor operating point. Run picks the product's coefficient set for the
 * refrigerant and operating mode, then derives lambda, ideal volume flow, mass flow and power
 * consumption. It pushes the resulting enthalpy onto the outlet point and stores electrical and
 * oil figures in the public properties. The inlet and outlet refrigerant points are shared state:
 * Run reads their pressures, inlet volume and enthalpy, re-solves the outlet and writes the mass
 * flow to both. WriteOutput only copies what Run stored, so it must follow Run.
 */
using Tordalio.FluidData.RefrigerantPoint;
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.FrequencyInverters;
using Tordalio.Selection.Platform.Results;
using Domain.Exceptions;
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Domain.Models.BriroLixEntities.ProductCoefficients.RelationAware;
using Domain.Models.FrequencyInverterEntities;
using Domain.Models.SharedEntities;
using Domain.Utils;

namespace Tordalio.Selection.Platform.SystemComponents.Compressor
{
    public class CSCompressor : ICompressor<CompressorSystemInput, CompressorSystemOutput>
    {
        public Product Product { get; init; }
        public double Frequency { get; set; }
        public double GeometricDisplacement { get; set; }
        public double PowerConsumption { get; set; }
        public double CurrentConsumption { get; set; }
        public double CosPhi { get; set; }
        public double OilVolumeFlow { get; set; }
        /// <summary>
        /// Both points are supplied from outside and changed by Run; the inlet must already hold
        /// pressure, enthalpy and volume, and the outlet its condensing pressure.
        /// </summary>
        public IRefrigerantPoint Inlet { get; set; }
        public IRefrigerantPoint Outlet { get; set; }
        
        public virtual Task<Result> Run(CompressorSystemInput input)
        {
            var compressorData = input.CompressorData;
            // First throws if the product has no entry for this refrigerant code and operating
            // mode; CSVCompressor repeats the same lookup.
            var coefficients = Product.ProductRefrigerants
                .First(x => x.Refrigerant.Code == input.Refrigerant.Code && x.OperatingMode == input.SystemConfig.OperatingMode)
                .Coefficients;
            var frequencyInverter = input.FrequencyInverter;
            // Without an inverter the compressor runs at grid frequency, so the inverter's own
            // frequency is used only when one is fitted.
            var inverterFrequency = frequencyInverter.Type == FrequencyInverterType.WithoutFrequencyInverter
                ? input.ElectricGrid.Frequency
                : frequencyInverter.Frequency;
            double evaporatingPressure = Inlet.Pressure;
            double condensingPressure = Outlet.Pressure;
            
            Frequency = input.FrequencyInverter.Frequency;
            
            // This id from series and product name selects the capacity-regulation correction
            // formulas; the base lambda formula uses the separate FunctionID stored with the
            // lambda coefficients.
            var functionId = ProductUtils.GetFunctionIdForCS(Product.SeriesCode, Product.ProductName);
            var lambda = CalculateLambda(functionId, compressorData.CapacityRegulation, input.SystemConditions, coefficients);
            GeometricDisplacement = CalculateIdealVolumeFlow(inverterFrequency, input.FrequencyInverter.Type, compressorData.CapacityRegulation);
            var mass = CalculateMassFlow(Inlet.Volume, GeometricDisplacement, lambda);
            PowerConsumption = CalculatePowerConsumption(functionId, input.SystemConditions, GeometricDisplacement, compressorData.CapacityRegulation, coefficients);
            // Energy balance: power per unit of mass flow is added to the inlet enthalpy, and the
            // outlet is re-solved at the unchanged condensing pressure, which sets its
            // temperature.
            var enthalpyOut = Inlet.Enthalpy + PowerConsumption / mass;
            Outlet.UpdateByPressureAndEnthalpy(condensingPressure, enthalpyOut);
            
            CurrentConsumption = FrequencyInverter.GetCurrentConsumptionWithoutFrequencyInverter(PowerConsumption, input.ElectricGrid, coefficients.CurrentCoefficient);
            CosPhi = FrequencyInverter.GetCosPhi(frequencyInverter.Type, input.ElectricGrid, CurrentConsumption, PowerConsumption);
            // If there are no oil coefficients for the selected regulation step this is null, and
            // CalculateOilVolumeFlow then returns 0.
            var oilVolumeFlowCoefficients = coefficients.OilVolumeFlowCoefficient.FirstOrDefault(x => x.CapacityRegulation == compressorData.CapacityRegulation);
            OilVolumeFlow = CalculateOilVolumeFlow(evaporatingPressure, condensingPressure, oilVolumeFlowCoefficients);
            
            // Mass flow goes onto both points at the end, so that WriteOutput and CSVCompressor,
            // which starts its corrections from Inlet.MassFlow, read the same value.
            Outlet.MassFlow = mass;
            Inlet.MassFlow = mass;
            
            return Task.FromResult(Result.Success());
        }
        
        /// <summary>
        /// Copies the values stored by Run; DGT comes from the outlet temperature that Run set.
        /// </summary>
        public virtual void WriteOutput(CompressorSystemOutput output)
        {
            output.CompressorName = Product.ProductName;
            output.Frequency = Frequency;
            output.MassFlow = Outlet.MassFlow;
            output.DGT = Outlet.Temperature;
            output.GeometricDisplacement = GeometricDisplacement;
            output.PowerConsumption = PowerConsumption;
            output.CurrentConsumption = CurrentConsumption;
            output.CosPhi = CosPhi;
            output.OilVolumeFlow = OilVolumeFlow;
        }
        
        /// <summary>
        /// a, b and c are quadratics in condensing Celsius, in Horner form. With pressure ratio r
        /// they combine as a + b·r^c for FunctionID 1 (exp(c·ln r) equals r^c), or as a + b·r +
        /// c·r² for FunctionID 2; any other id throws. Example for FunctionID 1 with a 0.9, b
        /// −0.05, c 1 and r 4: 0.9 − 0.2 = 0.7. The result is then scaled by the
        /// capacity-regulation factor.
        /// </summary>
        private static double CalculateLambda(int functionId, int capacityRegulation, SystemConditions systemConditions, Coefficients coefficients)
        {
            var lambdaCoefficient = coefficients.LambdaCoefficient;
            double pressureRatio = systemConditions.HighPressure / systemConditions.LowPressure;
            double tC = UnitConverter.KelvinToCelsius(systemConditions.CondensingTemperature);
            
            double a = lambdaCoefficient.C1 + tC * (lambdaCoefficient.C2 + tC * lambdaCoefficient.C3);
            double b = lambdaCoefficient.C4 + tC * (lambdaCoefficient.C5 + tC * lambdaCoefficient.C6);
            double c = lambdaCoefficient.C7 + tC * (lambdaCoefficient.C8 + tC * lambdaCoefficient.C9);
            
            double lambda = lambdaCoefficient.FunctionID switch
            {
                1 => a + b * Math.Exp(c * Math.Log(pressureRatio)),
                2 => a + pressureRatio * (b + pressureRatio * c),
                _ => throw new InvalidLambdaFunctionIdException(lambdaCoefficient.FunctionID),
            };

            var mechanicalCrCoefficient = coefficients.MechanicalCRCoefficients.FirstOrDefault(x => x.CapacityRegulation == capacityRegulation);
            var lambdaCrFactorCoefficient = coefficients.LambdaCRFactorCoefficient;
            double lambdaCrFactor = CalculateLambdaCrFactor(functionId, capacityRegulation, pressureRatio, tC, mechanicalCrCoefficient, lambdaCrFactorCoefficient);
            return lambda * lambdaCrFactor;
        }
        
        /// <summary>
        /// Full load (100) is the reference and returns 1. Ids 1 and 2 use the mechanical
        /// coefficients of the selected step: C1–C2 against pressure ratio, or C1–C3 plus C4 times
        /// condensing Celsius. Id 3 evaluates four coefficients at the regulation percentage and
        /// divides by 100, and id 4 interpolates linearly. Missing coefficients for ids 1–3 and
        /// unknown ids give 1.
        /// </summary>
        private static double CalculateLambdaCrFactor(
            int functionId,
            int selectedCr,
            double pressureRatio,
            double tC,
            MechanicalCRCoefficient mechanicalCrCoefficient,
            LambdaCRFactorCoefficient lambdaCRFactorCoefficient)
        {
            if (selectedCr == 100)
            {
                return 1;
            }
                
            return functionId switch
            {
                1 => mechanicalCrCoefficient == null
                    ? 1
                    : TordalioMath.Polynomial([mechanicalCrCoefficient.C1, mechanicalCrCoefficient.C2], pressureRatio),
                2 => mechanicalCrCoefficient == null
                    ? 1
                    : TordalioMath.Polynomial([mechanicalCrCoefficient.C1, mechanicalCrCoefficient.C2, mechanicalCrCoefficient.C3], pressureRatio)
                      + mechanicalCrCoefficient.C4 * tC,
                3 => lambdaCRFactorCoefficient == null
                    ? 1
                    : TordalioMath.Polynomial(
                        [
                            lambdaCRFactorCoefficient.C1,
                            lambdaCRFactorCoefficient.C2,
                            lambdaCRFactorCoefficient.C3,
                            lambdaCRFactorCoefficient.C4
                        ],
                        selectedCr) / 100.0,
                4 => CalculateLinearLambdaCrFactor(selectedCr, pressureRatio, lambdaCRFactorCoefficient),
                _ => 1,
            };
        }
        
        private static double CalculateLinearLambdaCrFactor(int selectedCr, double pressureRatio, LambdaCRFactorCoefficient lambdaCRFactorCoefficient)
        {
            double factorAtMinimum = TordalioMath.Polynomial(
                [lambdaCRFactorCoefficient.C1, lambdaCRFactorCoefficient.C2, lambdaCRFactorCoefficient.C3],
                pressureRatio);
            // The line passes through 1 at 100% and through factorAtMinimum at 25% (100 − 75).
            // Example: factorAtMinimum 0.4 gives slope 0.008 and offset 0.2, so 50% yields 0.6.
            double slope = (1.0 - factorAtMinimum) / 75.0;
            double offset = 1.0 - slope * 100.0;
            return slope * selectedCr + offset;
        }
        
        /// <summary>
        /// With an inverter, displacement is scaled by speed frequency·60 over the product's rpm
        /// (default 2900) and by the regulation fraction. Example: 70 Hz, 2900 rpm and 100% give
        /// 4200/2900 ≈ 1.45 times displacement. For any other inverter type regulation is not
        /// applied here. A frequency of exactly 50 then means 2900 rpm and any other value 3500, so
        /// a 2900 rpm product on 60 Hz gets about 1.21 times.
        /// </summary>
        private double CalculateIdealVolumeFlow(double frequency, FrequencyInverterType frequencyInverterType, int selectedCr)
        {
            var nominalRPM = frequency == 50 ? 2900.0 : 3500.0;
            var rpm = Product.NominalRPM ?? 2900;
            var maxFrequency = Product.MaxFrequency ?? 60;
            var idealDisplacement = Product.NominalDisplacement / 3600.0;
            double volumeFlowForFrequency = frequencyInverterType == FrequencyInverterType.WithFrequencyInverter
                ? frequency * 60 / rpm * (selectedCr / 100.0) * idealDisplacement
                : nominalRPM / rpm * idealDisplacement;
            return volumeFlowForFrequency;
        }
        
        /// <summary>
        /// Ideal flow times lambda, divided by the inlet Volume, turns effective volume flow into
        /// mass flow.
        /// </summary>
        private static double CalculateMassFlow(double volumeAtCompressorInlet, double idealVolumeFlow, double lambda)
        {
            return idealVolumeFlow * lambda / volumeAtCompressorInlet;
        }
        
        /// <summary>
        /// Specific power is per unit of ideal volume flow; mechanical coefficients are matched to
        /// the regulation step as in CalculateLambda.
        /// </summary>
        private static double CalculatePowerConsumption(int functionId, SystemConditions systemConditions, double idealVolumeFlow, int capacityRegulation, Coefficients coefficients)
        {
            var mechanicalCrCoefficient = coefficients.MechanicalCRCoefficients.FirstOrDefault(coef => coef.CapacityRegulation == capacityRegulation);
            var powerCrFactorCoefficient = coefficients.PowerCRFactorCoefficient;
            var lambdaCrFactorCoefficient = coefficients.LambdaCRFactorCoefficient;
            return CalculateSpecificPowerConsumption(functionId, systemConditions, coefficients.SpecificPowerCoefficient, mechanicalCrCoefficient, powerCrFactorCoefficient, lambdaCrFactorCoefficient, capacityRegulation) * idealVolumeFlow;
        }

        /// <summary>
        /// Each group of four coefficients is a polynomial in condensing Celsius. Those four
        /// results then serve as the coefficients of a polynomial in evaporating Celsius, which is
        /// scaled by 1000·3600 and by the regulation power factor.
        /// </summary>
        private static double CalculateSpecificPowerConsumption(
            int functionId,
            SystemConditions systemConditions,
            SpecificPowerCoefficient coefficients,
            MechanicalCRCoefficient mechanicalCrCoefficient,
            PowerCRFactorCoefficient powerCRFactorCoefficient,
            LambdaCRFactorCoefficient lambdaCRFactorCoefficient,
            int capacityRegulation)
        {
            var evaporatingC = UnitConverter.KelvinToCelsius(systemConditions.EvaporatingTemperature);
            var condensingC = UnitConverter.KelvinToCelsius(systemConditions.CondensingTemperature);
            
            double[] a = [coefficients.C1, coefficients.C2, coefficients.C3, coefficients.C4];
            double[] a1 = [coefficients.C5, coefficients.C6, coefficients.C7, coefficients.C8];
            double[] bi = [coefficients.C9, coefficients.C10, coefficients.C11, coefficients.C12];
            double[] bi1 = [coefficients.C13, coefficients.C14, coefficients.C15, coefficients.C16];
            
            double a0 = TordalioMath.Polynomial(a, condensingC);
            double a1_ = TordalioMath.Polynomial(a1, condensingC);
            double bi0 = TordalioMath.Polynomial(bi, condensingC);
            double bi1_ = TordalioMath.Polynomial(bi1, condensingC);
            double wi = TordalioMath.Polynomial([a0, a1_, bi0, bi1_], evaporatingC) * 1000 * 3600;
            
            double factor = CalculatePowerConsumptionCrFactor(functionId, systemConditions, capacityRegulation, mechanicalCrCoefficient, powerCRFactorCoefficient, lambdaCRFactorCoefficient);
            return wi * factor;
        }

        /// <summary>
        /// Mirrors CalculateLambdaCrFactor, with 1 at 100. Ids 1 and 2 reuse the mechanical record
        /// but take the coefficients after those used for lambda: C3–C4, or C5–C7 plus C8 times
        /// condensing Celsius. Ids 3 and 4 need both the power and the lambda records, because the
        /// overload below derives its input from the lambda factor. If either record is missing,
        /// the factor is 1.
        /// </summary>
        private static double CalculatePowerConsumptionCrFactor(
            int functionId,
            SystemConditions systemConditions,
            int selectedCr,
            MechanicalCRCoefficient mechanicalCrCoefficient,
            PowerCRFactorCoefficient powerCRFactorCoefficient,
            LambdaCRFactorCoefficient lambdaCRFactorCoefficient)
        {
            if (selectedCr == 100)
            {
                return 1;
            }

            double pressureRatio = systemConditions.HighPressure / systemConditions.LowPressure;
            return functionId switch
            {
                1 => mechanicalCrCoefficient == null
                    ? 1
                    : TordalioMath.Polynomial([mechanicalCrCoefficient.C3, mechanicalCrCoefficient.C4], pressureRatio),
                2 => mechanicalCrCoefficient == null
                    ? 1
                    : TordalioMath.Polynomial([mechanicalCrCoefficient.C5, mechanicalCrCoefficient.C6, mechanicalCrCoefficient.C7], pressureRatio)
                      + mechanicalCrCoefficient.C8 * UnitConverter.KelvinToCelsius(systemConditions.CondensingTemperature),
                3 or 4 => powerCRFactorCoefficient == null || lambdaCRFactorCoefficient == null
                    ? 1
                    : CalculatePowerConsumptionCrFactor(
                        pressureRatio,
                        functionId,
                        systemConditions,
                        selectedCr,
                        mechanicalCrCoefficient,
                        powerCRFactorCoefficient,
                        lambdaCRFactorCoefficient),
                _ => 1,
            };
        }
        
        /// <summary>
        /// δ is the lambda regulation factor minus 1, its deviation from full load, and the result
        /// is 1 + a0·δ + (b0 + b1)·δ². a0, b0 and b1 are correlations in pressure ratio and in high
        /// and low pressure converted to bar. Example: lambda factor 0.6 gives δ = −0.4, so the
        /// result is 1 − 0.4·a0 + 0.16·(b0 + b1).
        /// </summary>
        private static double CalculatePowerConsumptionCrFactor(
            double pressureRatio,
            int functionId,
            SystemConditions systemConditions,
            int selectedCr,
            MechanicalCRCoefficient mechanicalCrCoefficient,
            PowerCRFactorCoefficient powerCRFactorCoefficient,
            LambdaCRFactorCoefficient lambdaCRFactorCoefficient)
        {
            double tC = UnitConverter.KelvinToCelsius(systemConditions.CondensingTemperature);
            double pHigh = UnitConverter.PascalToBar(systemConditions.HighPressure);
            double pLow = UnitConverter.PascalToBar(systemConditions.LowPressure);
            
            double a0 = powerCRFactorCoefficient.C1
                        + powerCRFactorCoefficient.C2 / pressureRatio
                        + powerCRFactorCoefficient.C3 * pressureRatio
                        + powerCRFactorCoefficient.C4 * Math.Pow(pressureRatio, 2)
                        + powerCRFactorCoefficient.C5 / pHigh
                        + powerCRFactorCoefficient.C6 * pHigh
                        + powerCRFactorCoefficient.C7 * Math.Pow(pHigh, 2)
                        + powerCRFactorCoefficient.C8 * pLow
                        + powerCRFactorCoefficient.C9 * Math.Pow(pLow, 2)
                        + powerCRFactorCoefficient.C10 * pHigh * pressureRatio;
            
            double b0 = powerCRFactorCoefficient.C11
                        + powerCRFactorCoefficient.C12 / pressureRatio
                        + powerCRFactorCoefficient.C13 * pressureRatio
                        + powerCRFactorCoefficient.C14 * Math.Pow(pressureRatio, 2)
                        + powerCRFactorCoefficient.C15 / pHigh
                        + powerCRFactorCoefficient.C16 * pHigh
                        + powerCRFactorCoefficient.C17 * Math.Pow(pHigh, 2);
            
            double b1 = powerCRFactorCoefficient.C18 * pLow
                        + powerCRFactorCoefficient.C19 * Math.Pow(pLow, 2)
                        + powerCRFactorCoefficient.C20 * pHigh * pressureRatio;
            
            double lambdaCrFactor = CalculateLambdaCrFactor(functionId, selectedCr, pressureRatio, tC, mechanicalCrCoefficient, lambdaCRFactorCoefficient) - 1;
            
            return 1.0 + a0 * lambdaCrFactor + (b0 + b1) * Math.Pow(lambdaCrFactor, 2);
        }
        
        /// <summary>
        /// The result is F times the square root of (pressure difference × 10^-5 − B). Example:
        /// difference 1.2e6, B 2 and F 0.5 give 0.5·√10 ≈ 1.58. A negative bracket makes Math.Sqrt
        /// return NaN.
        /// </summary>
        private static double CalculateOilVolumeFlow(double evaporatingPressure, double condensingPressure, OilVolumeFlowCoefficient coefficient)
        {
            return coefficient is not null
                ? coefficient.F * Math.Sqrt((condensingPressure - evaporatingPressure) * Math.Pow(10, -5) - coefficient.B)
                : 0;
        }
    }
}
