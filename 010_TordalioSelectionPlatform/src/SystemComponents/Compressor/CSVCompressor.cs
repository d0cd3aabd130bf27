/*
 * Adds speed corrections to the base compressor calculation. Run first lets the base class fill
 * power, mass flow and the outlet state, then scales power and mass flow by factors built from the
 * relative speed deviation. It then recomputes current and re-solves the outlet. The corrections
 * multiply values the base run left on the properties and on the inlet point, so they must come
 * after base.Run and must be applied only once per run.
 */
using Tordalio.FluidData.RefrigerantPoint;
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.Results;
using Domain.Models.BriroLixEntities;
using Domain.Models.BriroLixEntities.ProductCoefficients.RelationAware;
using Domain.Models.FrequencyInverterEntities;
using Domain.Models.SharedEntities;
using Domain.Utils;

namespace Tordalio.Selection.Platform.SystemComponents.Compressor
{
    public class CSVCompressor : CSCompressor
    {
        /// <summary>
        /// Sets the init-only Product and the shared refrigerant points that Run reads and updates.
        /// </summary>
        public CSVCompressor(Product product, IRefrigerantPoint inlet, IRefrigerantPoint outlet)
        {
            Product = product;
            Inlet = inlet;
            Outlet = outlet;
        }
        
        public override async Task<Result> Run(CompressorSystemInput input)
        {
            var result = await base.Run(input);
            if (result.IsFailure)
            {
                // A failed base result is returned as its error, without corrections.
                return result.Error!;
            }
            
            CalculateFrequencyInverterCorrections(input);

            return Result.Success();
        }

        private void CalculateFrequencyInverterCorrections(CompressorSystemInput input)
        {
            var coefficients = Product.ProductRefrigerants
                .First(x => x.Refrigerant.Code == input.Refrigerant.Code && x.OperatingMode == input.SystemConfig.OperatingMode)
                .Coefficients;
            
            // Scales the base power in place, which is why it must not run twice.
            PowerConsumption *= CalculatePowerConsumptionFiFactor(coefficients.SpeedPNFactorCoefficient, input.SystemConditions, input.CompressorData.CapacityRegulation);
            // Current is recomputed from the corrected power, and CosPhi is set to 0.
            CurrentConsumption = CalculateCurrentConsumption(input.ElectricGrid, PowerConsumption, coefficients.CurrentCoefficient);
            CosPhi = 0;
            // Inlet.MassFlow still holds the base mass flow here. The corrected flow and power
            // give a new outlet enthalpy, solved at the SystemConditions high pressure.
            var massFlow = Inlet.MassFlow * CalculateLambdaFiFactor(coefficients.SpeedQNFactorCoefficient, input.SystemConditions, input.CompressorData.CapacityRegulation);
            var enthalpyOut = Inlet.Enthalpy + PowerConsumption / massFlow;
            Outlet.UpdateByPressureAndEnthalpy(input.SystemConditions.HighPressure, enthalpyOut);
            Outlet.MassFlow = massFlow;
            Inlet.MassFlow = massFlow;
            
        }
        
        /// <summary>
        /// Writes the corrected values; GeometricDisplacement and OilVolumeFlow are unchanged from
        /// the base run.
        /// </summary>
        public override void WriteOutput(CompressorSystemOutput output)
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
        
        private double CalculateLambdaFiFactor(SpeedQNFactorCoefficient coefficients, SystemConditions systemConditions, int selectedCr)
        {
            // No speed coefficients means no correction.
            if (coefficients == null)
            {
                return 1;
            }

            // C1–C20 are passed in order, and CalculateFiCorrectionFactor indexes them as
            // c[0]–c[19].
            var fiCoefficients =  new[]
            {
                coefficients.C1, coefficients.C2, coefficients.C3, coefficients.C4,
                coefficients.C5, coefficients.C6, coefficients.C7, coefficients.C8,
                coefficients.C9, coefficients.C10, coefficients.C11, coefficients.C12,
                coefficients.C13, coefficients.C14, coefficients.C15, coefficients.C16,
                coefficients.C17, coefficients.C18, coefficients.C19, coefficients.C20
            };

            return CalculateFiCorrectionFactor(fiCoefficients, systemConditions, selectedCr);
        }

        /// <summary>
        /// Same layout as CalculateLambdaFiFactor, applied to the power coefficient set.
        /// </summary>
        private double CalculatePowerConsumptionFiFactor(SpeedPNFactorCoefficient coefficients, SystemConditions systemConditions, int selectedCr)
        {
            if (coefficients == null)
            {
                return 1;
            }

            var fiCoefficients =  new[]
            {
                coefficients.C1, coefficients.C2, coefficients.C3, coefficients.C4,
                coefficients.C5, coefficients.C6, coefficients.C7, coefficients.C8,
                coefficients.C9, coefficients.C10, coefficients.C11, coefficients.C12,
                coefficients.C13, coefficients.C14, coefficients.C15, coefficients.C16,
                coefficients.C17, coefficients.C18, coefficients.C19, coefficients.C20
            };

            return CalculateFiCorrectionFactor(fiCoefficients, systemConditions, selectedCr);
        }

        /// <summary>
        /// δ is the relative gap between the regulated speed (fraction × MaxFrequency, default 50)
        /// and the rated NominalRPM/60 (default 2900, about 48.3). Example: MaxFrequency 70 at 50%
        /// gives 35 − 48.3 = −13.3 and δ ≈ −0.276. f1+f2 and f3+f4 are the linear and quadratic
        /// coefficients of 1 + k1·δ + k2·δ².
        /// </summary>
        private double CalculateFiCorrectionFactor(double[] c, SystemConditions systemConditions, int selectedCr)
        {
            var fN = Product.MaxFrequency ?? 50;
            var speedsSingle = Product.NominalRPM ?? 2900;
            
            var pressureRatio = systemConditions.HighPressure / systemConditions.LowPressure;
            var evaporatingC = UnitConverter.KelvinToCelsius(systemConditions.EvaporatingTemperature);
            var condensingC = UnitConverter.KelvinToCelsius(systemConditions.CondensingTemperature);
            var n1 = speedsSingle / 60.0;
            var dNr = selectedCr / 100.0 * fN - n1;
            var delta0N = dNr / n1;
            var f1 = c[0] + c[1] / pressureRatio + c[2] * pressureRatio + c[3] * Math.Pow(pressureRatio, 2) + c[4] / condensingC;
            var f2 = c[5] * condensingC + c[6] * Math.Pow(condensingC, 2) + c[7] * evaporatingC + c[8] * Math.Pow(evaporatingC, 2) + c[9] * condensingC * pressureRatio;
            var f3 = c[10] + c[11] / pressureRatio + c[12] * pressureRatio + c[13] * Math.Pow(pressureRatio, 2) + c[14] / condensingC;
            var f4 = c[15] * condensingC + c[16] * Math.Pow(condensingC, 2) + c[17] * evaporatingC + c[18] * Math.Pow(evaporatingC, 2) + c[19] * condensingC * pressureRatio;
            return 1 + (f1 + f2) * delta0N + (f3 + f4) * Math.Pow(delta0N, 2);
        }
        
        /// <summary>
        /// Current is a polynomial in power in kW from C1 and C2, scaled by 400 over the grid
        /// voltage; a 230 V grid multiplies it by about 1.74.
        /// </summary>
        private static double CalculateCurrentConsumption(ElectricityGrid electricityGrid, double powerConsumption, CurrentCoefficient currentCoefficients)
        {
            double[] coefficients = [currentCoefficients.C1, currentCoefficients.C2];
            double powerConsumptionKw = powerConsumption / 1000;
            
            return TordalioMath.Polynomial(coefficients, powerConsumptionKw) * (400.0 / electricityGrid.Voltage);
        }
    }
}
