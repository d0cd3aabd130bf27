/*
 * Computes one compressor's operating point from polynomial coefficient sets looked up by
 * refrigerant code and operating mode. Run first derives the inlet state from the fluid data. It
 * then computes a lambda that scales the ideal swept volume into a mass flow. Power comes from a
 * specific-power polynomial with inverter and capacity-regulation factors, plus an oil pump term.
 * The outlet temperature follows from an energy balance of power over mass flow. Current and cos
 * phi then come from FrequencyInverter helpers, and a current failure ends the run with that
 * failure. Every result is returned as an already completed task.
 */
using Tordalio.FluidData;
using Tordalio.Selection.Platform.Compressor;
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.FrequencyInverters;
using Tordalio.Selection.Platform.Results;
using Tordalio.Selection.Platform.Utils;
using Domain.Enums;
using Domain.Exceptions;
using Domain.Extensions;
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Domain.Models.SharedEntities;
using Domain.Records;
using Domain.Utils;

namespace Tordalio.Selection.Platform.VELVORA.Compressor
{
    /// <summary>
    /// Performance model for one VELVORA compressor, driven by the coefficient set stored per
    /// refrigerant and operating mode on the product.
    /// </summary>
    public class VELVORACompressor(Product product) : ICompressor<CompressorSystemInput>
    {
        public Product Product { get; init; } = product;

        public Task<Result<CompressorOutput>> Run(CompressorSystemInput input)
        {
            CompressorData compressor = input.CompressorData;
            // First throws when no product refrigerant matches both the refrigerant code and the
            // operating mode. The null-forgiving operator then treats Coefficients as present.
            var coefficientsData = Product.ProductRefrigerants
                .First(x =>
                    x.Refrigerant.Code == input.Refrigerant.Code &&
                    x.OperatingMode == input.SystemConfig.OperatingMode)
                .Coefficients!;

            FrequencyInverterConfig frequencyInverter = input.FrequencyInverter;
            int electricGridFrequency = input.ElectricGrid.Frequency;
            // With no inverter the grid frequency drives the volume flow; otherwise the inverter
            // frequency does. A 50 Hz grid with a 70 Hz inverter uses 70.
            int frequency = frequencyInverter.Type == FrequencyInverterType.None
                ? electricGridFrequency
                : frequencyInverter.Frequency;

            _ = input.ElectricGrid.Voltage;

            // R744 is the refrigerant code for carbon dioxide, and only an exact code match sets
            // the flag.
            bool isRefrigerantCO2 = input.Refrigerant.Code == "R744";
            // Unlike the coefficient lookup, this matches on refrigerant code alone and takes the
            // first entry of any operating mode. No match gives false.
            bool isRefrigerantSuperheatDependent =
                Product.ProductRefrigerants.FirstOrDefault(r => r.Refrigerant.Code.Equals(input.Refrigerant.Code))?.Refrigerant
                    .HasSuperheatFactor ?? false;

            // Inlet state: the vapour specific volume at compressor inlet temperature and low
            // pressure, then the enthalpy from that temperature and volume.
            double specificVolumeAtCompressorInlet =
                input.FluidData.v_V_Tp(input.SystemConditions.CompressorInletTemperature,
                    input.SystemConditions.LowPressure);
            double enthalpyAtCompressorInlet =
                input.FluidData.h_V_Tv(input.SystemConditions.CompressorInletTemperature, specificVolumeAtCompressorInlet);

            double lambda = GetLambda(
                compressor,
                frequencyInverter,
                input.OperatingPoint,
                input.SystemConditions,
                isRefrigerantSuperheatDependent,
                coefficientsData
            );

            double idealVolumeFlow = GetIdealVolumeFlow(frequency, input.FrequencyInverter.Type);
            // Mass flow is ideal volume flow times lambda divided by specific volume: 0.02 × 0.8 /
            // 0.05 = 0.32.
            double massFlow = 1 / specificVolumeAtCompressorInlet * idealVolumeFlow * lambda;

            double powerConsumption = GetPowerConsumption(
                input.OperatingPoint,
                input.SystemConditions,
                idealVolumeFlow,
                compressor,
                frequencyInverter,
                isRefrigerantCO2,
                coefficientsData
            );

            // Needs both power and mass flow, so it must come after those two steps.
            double outletTemperature = GetCompressorOutletTemperature(
                enthalpyAtCompressorInlet, input.SystemConditions.HighPressure,
                powerConsumption, massFlow, input.FluidData);

            Result<double> currentConsumptionResult = FrequencyInverter.GetCurrentConsumption(
                input.Refrigerant.Code,
                frequencyInverter,
                compressor,
                Product.ProductName,
                powerConsumption,
                coefficientsData.CurrentCoefficient,
                coefficientsData.AsyncMotorWithInverter,
                input.ElectricGrid);

            // A failed current calculation discards every value computed so far.
            if (currentConsumptionResult.IsFailure)
            {
                return Task.FromResult(Result.Failure<CompressorOutput>(currentConsumptionResult.Error!));
            }

            double currentConsumption = currentConsumptionResult.Value;

            // The variable is reused to hold the vapour specific volume at outlet temperature and
            // high pressure, from which the outlet enthalpy is read.
            specificVolumeAtCompressorInlet = input.FluidData.v_V_Tp(outletTemperature, input.SystemConditions.HighPressure);
            double enthalpyAtCompressorOutlet =
                input.FluidData.h_V_Tv(outletTemperature, specificVolumeAtCompressorInlet);
            // Cos phi uses the current just computed, so it comes after the failure check.
            double cosPhiAtOperatingPoint = FrequencyInverter.GetCosPhi(frequencyInverter.Type, input.ElectricGrid, currentConsumption, powerConsumption);

            // Frequency reports the inverter's configured value, not the local frequency chosen
            // above.
            return Task.FromResult(Result.Success<CompressorOutput>(new CompressorOutput()
            {
                OutletTemperature = outletTemperature,
                CurrentConsumption = currentConsumption,
                EnthalpyAtCompressorInlet = enthalpyAtCompressorInlet,
                IdealVolumeFlow = idealVolumeFlow,
                MassFlow = massFlow,
                PowerConsumption = powerConsumption,
                EnthalpyAtCompressorOutlet = enthalpyAtCompressorOutlet,
                CosPhi = cosPhiAtOperatingPoint,
                CompressorName = Product.ProductName,
                Frequency = input.FrequencyInverter.Frequency,
                IsRefrigerantCO2 = isRefrigerantCO2,
                CRProductInformation = Product.CapacityRegulation?.CRProductInformation
            }));
        }

        /// <summary>
        /// Sums two parts. The motor power comes from FrequencyInverter.GetPowerConsumption, using
        /// the corrected specific power, the ideal volume flow and the nominal displacement. The
        /// oil pump power is added to it.
        /// </summary>
        private double GetPowerConsumption(
            OperatingPoint operatingPoint,
            SystemConditions operatingConditions,
            double idealVolumeFlow,
            CompressorData compressor,
            FrequencyInverterConfig frequencyInverter,
            bool isRefrigerantCO2,
            Coefficients coefficientsData
        )
        {
            double specificPowerConsumption = GetSpecificPowerConsumption(operatingPoint,
                operatingConditions, compressor, frequencyInverter, isRefrigerantCO2, coefficientsData);

            double motorPowerConsumption = FrequencyInverter.GetPowerConsumption(
                frequencyInverter, specificPowerConsumption, idealVolumeFlow, Product.NominalDisplacement);
            
            double oilPumpPowerConsumption = GetOilPumpPowerConsumption(coefficientsData.PowerOilPumpCoefficient, frequencyInverter);

            return motorPowerConsumption + oilPumpPowerConsumption;
        }

        /// <summary>
        /// Multiplies the polynomial specific power by an inverter factor and a capacity-regulation
        /// factor. The capacity-regulation factor also receives the uncorrected specific power.
        /// </summary>
        private double GetSpecificPowerConsumption(
            OperatingPoint operatingPoint,
            SystemConditions operatingConditions,
            CompressorData compressor,
            FrequencyInverterConfig frequencyInverter,
            bool isRefrigerantCO2,
            Coefficients coefficientsData
        )
        {
            double specificPowerConsumption = CalculateSpecificPowerConsumption(operatingPoint, coefficientsData.SpecificPowerCoefficient);
            double powerConsumptionFactor = FrequencyInverter.GetPowerConsumptionFactor(
                frequencyInverter, operatingConditions, coefficientsData.PowerFICoefficient, isRefrigerantCO2
            );

            double capacityRegulationFactor = Platform.Compressor.CapacityRegulationFactor.GetCapacityRegulationFactor(
                    specificPowerConsumption, operatingPoint, compressor.CapacityRegulation, Product,
                    coefficientsData.PowerCRCoefficients);

            return specificPowerConsumption * powerConsumptionFactor * capacityRegulationFactor;
        }

        /// <summary>
        /// Fits power over both temperatures in Celsius. Each coefficient group (C1–C4, C5–C8,
        /// C9–C12 and C13–C16) is evaluated as a polynomial in TC. The four results become the
        /// coefficients of a polynomial in T0, and that value is scaled by 1000 × 3600.
        /// </summary>
        private static double CalculateSpecificPowerConsumption(OperatingPoint operatingPoint, SpecificPowerCoefficient coefficients)
        {
            double t0Celsius = operatingPoint.T0.KelvinToCelsius();
            double tcCelsius = operatingPoint.TC.KelvinToCelsius();

            double[] hSpecificCoefficient = [coefficients.C1, coefficients.C2, coefficients.C3, coefficients.C4];
            double[] lSpecificCoefficient = [coefficients.C5, coefficients.C6, coefficients.C7, coefficients.C8];
            double[] mSpecificCoefficient = [coefficients.C9, coefficients.C10, coefficients.C11, coefficients.C12];
            double[] tSpecificCoefficient = [coefficients.C13, coefficients.C14, coefficients.C15, coefficients.C16];

            double hSpecificValue = TordalioMath.Polynomial(hSpecificCoefficient, tcCelsius);
            double lSpecificValue = TordalioMath.Polynomial(lSpecificCoefficient, tcCelsius);
            double mSpecificValue = TordalioMath.Polynomial(mSpecificCoefficient, tcCelsius);
            double tSpecificValue = TordalioMath.Polynomial(tSpecificCoefficient, tcCelsius);

            double[] powerSpecificCoefficient = [ hSpecificValue, lSpecificValue, mSpecificValue, tSpecificValue ];

            return TordalioMath.Polynomial(powerSpecificCoefficient, t0Celsius) * 1000 * 3600;
        }

        /// <summary>
        /// Returns 0 without coefficients or for any inverter type other than Normal. Otherwise it
        /// evaluates the two coefficients as a polynomial in the inverter frequency.
        /// </summary>
        private static double GetOilPumpPowerConsumption(PowerOilPumpCoefficient? coefficients, FrequencyInverterConfig frequencyInverter)
        {
            if (coefficients == null || frequencyInverter.Type != FrequencyInverterType.Normal)
            {
                return 0;
            }
            return TordalioMath.Polynomial([ coefficients.C1, coefficients.C2 ], frequencyInverter.Frequency);
        }

        /// <summary>
        /// Lambda is a base value times three factors. The inverter factor is 1 without
        /// LambdaFICoefficient. The superheat factor is 1 unless a superheat coefficient exists and
        /// the refrigerant is superheat dependent. The capacity-regulation factor is always applied
        /// and equals 1 at position 100.
        /// </summary>
        private double GetLambda(
            CompressorData compressor,
            FrequencyInverterConfig frequencyInverter,
            OperatingPoint operatingPoint,
            SystemConditions operatingConditions,
            bool isRefrigerantSuperheatDependent,
            Coefficients coefficients
        )
        {
            LambdaCoefficient lambdaCoefficient = coefficients.LambdaCoefficient;

            double lowPressure = operatingConditions.LowPressure;
            double highPressure = operatingConditions.HighPressure;

            double condensingTemperatureCelsius = operatingPoint.TC.KelvinToCelsius();
            // m, n and r are quadratics in the condensing temperature in Horner form; for example,
            // m = C1 + C2·tc + C3·tc².
            double m = lambdaCoefficient.C1 + condensingTemperatureCelsius * (
                lambdaCoefficient.C2 + condensingTemperatureCelsius * lambdaCoefficient.C3);
            double n = lambdaCoefficient.C4 + condensingTemperatureCelsius * (
                lambdaCoefficient.C5 + condensingTemperatureCelsius * lambdaCoefficient.C6);
            double r = lambdaCoefficient.C7 + condensingTemperatureCelsius * (
                lambdaCoefficient.C8 + condensingTemperatureCelsius * lambdaCoefficient.C9);

            // With pressure ratio x = high / low, function 1 is m + n·x^r (computed as exp(r·ln
            // x)) and function 2 is m + n·x + r·x². For x = 4, m = 1, n = −0.05 and r = 0,
            // function 2 gives 0.8. Any other FunctionID throws.
            double lambda = lambdaCoefficient.FunctionID switch
            {
                1 => m + n * Math.Exp(r * Math.Log(highPressure / lowPressure)),
                2 => m + highPressure / lowPressure * (n + highPressure / lowPressure * r),
                _ => throw new InvalidLambdaFunctionIdException(lambdaCoefficient.FunctionID),
            };

            double lambdaFIFactor = coefficients.LambdaFICoefficient == null ? 1
                : FrequencyInverter.GetFILambdaFactor(frequencyInverter, coefficients.LambdaFICoefficient);

            double lambdaCRFactor = GetCRLambdaFactor(compressor.CapacityRegulation);

            // 293.15 K is 20 °C, the reference inlet temperature at which the superheat factor
            // equals 1.
            double lambdaSuperheatFactor =
                coefficients.SuperheatCoefficient != null && isRefrigerantSuperheatDependent ? GetSuperheatLambdaFactor
                    (operatingPoint, operatingConditions, 293.15, coefficients.SuperheatCoefficient)
                    : 1;

            return lambda * lambdaFIFactor * lambdaCRFactor * lambdaSuperheatFactor;
        }

        private double GetCRLambdaFactor(double capacityRegulationPosition)
        {
            bool isLambdaCRSpecified = Product.Series == Series.VELVORA;
            // Checks for exactly six cylinders.
            bool isLambdaCRSixCylindersOrMore = Product.NumberOfCylinders == 6;

            // Six-cylinder VELVORA units use a piecewise map. At 17 both the first and second branches
            // give 0.165. At 75 the next branch continues the value 0.75 (0.75 =
            // (75·0.075+0.375)/8). At 100 the result is exactly 1.0.
            if (isLambdaCRSixCylindersOrMore && isLambdaCRSpecified)
            {
                // Worked values: position 25 gives 24 × 0.165 / 16 = 0.2475. The second and third
                // branches meet at 33 with 0.33, and the last two meet at 83 with 0.825, so the
                // map has no jumps.
                return capacityRegulationPosition switch
                {
                    <= 17 => capacityRegulationPosition * 0.165 / 17,
                    <= 33 => (capacityRegulationPosition - 1) * 0.165 / 16,
                    <= 75 => capacityRegulationPosition / 100,
                    <= 83 => (capacityRegulationPosition * 0.075 + 0.375) / 8d,
                    _ => (capacityRegulationPosition * 0.175 - 0.5) / 17
                };
            }
            // Every other product, including six-cylinder units outside series VELVORA, scales
            // linearly: position 50 gives 0.5.
            return capacityRegulationPosition / 100;
        }

        /// <summary>
        /// Corrects lambda linearly in the offset of the inlet temperature from the reference. The
        /// slope is a cubic in T0 whose four coefficients are cubics in TC (C1–C16 in Horner form).
        /// A slope of 0.002 with an inlet of 30 °C against 20 °C gives a factor of 1.02.
        /// </summary>
        private static double GetSuperheatLambdaFactor(OperatingPoint operatingPoint, SystemConditions operatingConditions, double lambdaSuperheatCompressorInletTempReference, SuperheatCoefficient coefficients)
        {
            double __T0 = operatingPoint.T0.KelvinToCelsius();
            double __T_SC = operatingPoint.TC.KelvinToCelsius();
            double __T_01 = operatingConditions.CompressorInletTemperature.KelvinToCelsius();
            double __T_01Ref = lambdaSuperheatCompressorInletTempReference.KelvinToCelsius();

            double m = coefficients.C1 + __T_SC * (
                    coefficients.C2 + __T_SC * (
                        coefficients.C3 + __T_SC * coefficients.C4));
            double n = coefficients.C5 + __T_SC * (
                    coefficients.C6 + __T_SC * (
                        coefficients.C7 + __T_SC * coefficients.C8));
            double r = coefficients.C9 + __T_SC * (
                    coefficients.C10 + __T_SC * (
                        coefficients.C11 + __T_SC * coefficients.C12));
            double t = coefficients.C13 + __T_SC * (
                    coefficients.C14 + __T_SC * (
                        coefficients.C15 + __T_SC * coefficients.C16));

            double multiplierOfLambda = m + __T0 * (n + __T0 * (r + __T0 * t));
            return 1 + multiplierOfLambda * (__T_01 - __T_01Ref);
        }

        /// <summary>
        /// Divides nominal displacement by 3600 and scales it by frequency, which is a double, so
        /// frequency/50 keeps fractions. The Frequency inverter type always scales by frequency/50.
        /// Other types use 1450/baseRpm at 50 Hz, 1750/baseRpm at 60 Hz and frequency/50 otherwise.
        /// Displacement 360 with NominalRPM 1450 at 60 Hz gives 0.1 × 1750 / 1450 ≈ 0.1207, and at
        /// 40 Hz gives 0.08.
        /// </summary>
        private double GetIdealVolumeFlow(double frequency, FrequencyInverterType frequencyInverterType)
        {
            double baseDisplacement = Product.NominalDisplacement / 3600;
            // A missing nominal RPM falls back to 1450, so 1450/baseRpm equals 1 at 50 Hz.
            int baseRpm = Product.NominalRPM ?? 1450;

            return frequencyInverterType switch
            {
                FrequencyInverterType.Frequency => (frequency / 50) * baseDisplacement,
                _ => frequency == 50 ? 1450d / baseRpm * baseDisplacement
                    : frequency == 60 ? 1750d / baseRpm * baseDisplacement
                    : (frequency / 50) * baseDisplacement
            };
        }

        /// <summary>
        /// Energy balance: outlet enthalpy is inlet enthalpy plus power per unit mass flow, e.g.
        /// 400 + 10 / 0.5 = 420. The vapour temperature at that enthalpy and high pressure is
        /// returned.
        /// </summary>
        private static double GetCompressorOutletTemperature(double enthalpyAtCompressorInlet,
            double highPressure,
            double powerConsumption, double massFlow, IFluidData fluidData)
        {
            double enthalpyAtCompressorOutlet = enthalpyAtCompressorInlet + (powerConsumption / massFlow);
            return fluidData.T_V_hp(enthalpyAtCompressorOutlet, highPressure);
        }
    }
}
