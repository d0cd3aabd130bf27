/*
 * Turns one operating point (T0 and TC) and a set of operating conditions into an
 * EcoSystemConditions. The result holds both pressures, the evaporating and condensing
 * temperatures, the useful superheat and three refrigerant state points. GetSystemConditions first
 * fixes the two pressures by one of two routes, chosen by ReferenceTemperature. The static helpers
 * then derive the condenser outlet and compressor inlet temperatures, and each point is pinned by
 * pressure and temperature on the injected fluid data. Working temperatures are in kelvin, and
 * settings given as absolute temperatures arrive in Celsius and are converted.
 */
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.FluidData.RefrigerantPoint;
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.OperatingConditionsProcessors;
using Tordalio.Selection.Platform.Abstractions.SystemConditions;
using Tordalio.Selection.Platform.SystemConditions;
using Tordalio.Selection.Platform.Utils;
using Domain.Models;
using Domain.Records;
using Domain.Utils;
using Microsoft.Extensions.DependencyInjection;

namespace Tordalio.Selection.Platform.InputsProcessors
{
    public class OperatingConditionsProcessor : IOperatingConditionsProcessor
    {
        private string _moduleId;
        private readonly IFluidData _fluidData; 
        /// <summary>
        /// Used only on the Mean branch, to derive the two pressures from TC and T0.
        /// </summary>
        private readonly MeanTemperatureConverter _meanTemperatureConverter; 

        public OperatingConditionsProcessor(IFluidData fluidData, [ServiceKey] string moduleId, [FromKeyedServices] MeanTemperatureConverter meanTemperatureConverter) 
        {
            _moduleId = moduleId;
            _fluidData = fluidData;
            _meanTemperatureConverter = meanTemperatureConverter;
        }

        public ISystemConditions GetSystemConditions(OperatingPoint operatingPoint, OperatingConditions operatingConditions)
        {
            double highPressure;
            double lowPressure;
            double temporaryCondensingTemperature;
            double temporaryEvaporatingTemperature;
            double condensingBubbleTemperature;
            double evaporatingBubbleTemperature;
            double condenserOutletTemperature;

            // On the Mean branch the high pressure must come first, because the low pressure is
            // solved from T0, the high pressure and the condenser outlet temperature. The reported
            // temperatures are then read back from the pressures with T_D_p. Otherwise T0 and TC
            // are reported as given, and each pressure is p_D_T of its own temperature.
            if (operatingConditions.ReferenceTemperature == ReferenceTemperature.Mean)
            {
                highPressure = _meanTemperatureConverter.CalculateCondensingPressure(operatingPoint.TC);
                temporaryCondensingTemperature = _fluidData.T_D_p(highPressure);
                condensingBubbleTemperature = _fluidData.T_B_p(highPressure);
                condenserOutletTemperature = CalculateCondenserOutletTemperature(condensingBubbleTemperature, operatingConditions);
                lowPressure = _meanTemperatureConverter.CalculateEvaporatingPressure(operatingPoint.T0, highPressure, condenserOutletTemperature);
                temporaryEvaporatingTemperature = _fluidData.T_D_p(lowPressure);
                evaporatingBubbleTemperature = _fluidData.T_B_p(lowPressure);
            }
            else
            {
                lowPressure = _fluidData.p_D_T(operatingPoint.T0);
                highPressure = _fluidData.p_D_T(operatingPoint.TC);
                temporaryCondensingTemperature = operatingPoint.TC;
                temporaryEvaporatingTemperature = operatingPoint.T0;
                condensingBubbleTemperature = _fluidData.T_B_p(highPressure);
                condenserOutletTemperature = CalculateCondenserOutletTemperature(condensingBubbleTemperature, operatingConditions);
                evaporatingBubbleTemperature = _fluidData.T_B_p(lowPressure);
            }

            // Both values build on temporaryEvaporatingTemperature, so on the Mean branch they
            // follow T_D_p of the low pressure rather than T0 itself.
            double usefulSuperheat = CalculateUsefulSuperheat(temporaryEvaporatingTemperature, operatingConditions);
            double compressorInletTemperature = CalculateCompressorInletTemperature(temporaryEvaporatingTemperature, operatingConditions);
            // The inlet point uses vapor property functions and the condenser outlet uses liquid
            // ones. The condenser outlet must be complete before the subcooler point reads its
            // Pressure and Temperature.
            RefrigerantPoint compressorInlet = new(new VaporFluidFunctions(_fluidData));
            compressorInlet.SetPressureBoundaryCondition(lowPressure);
            compressorInlet.SetTemperatureBoundaryCondition(compressorInletTemperature);
            RefrigerantPoint condenserOutlet = new(new LiquidFluidFunctions(_fluidData));
            condenserOutlet.SetPressureBoundaryCondition(highPressure);
            condenserOutlet.SetTemperatureBoundaryCondition(condenserOutletTemperature);

            // Null when EcoMode is none of the four handled cases.
            IRefrigerantPoint subcoolerOutlet = CreateSubcoolerOutletPropertyPoint(operatingConditions, condenserOutlet, _fluidData);

            // Copied unchanged whatever EcoMode is, including SubCoolerOutletTemperature, where
            // the same setting is read as a Celsius temperature.
            double ecoTemperatureDifference = operatingConditions.SubcoolerModeTemperature;

            // The bubble temperatures are read back from the condenser outlet and compressor inlet
            // points, which sit at the high and low pressure.
            var systemConditions = new EcoSystemConditions
            {
                HighPressure = highPressure,
                LowPressure = lowPressure,
                EvaporatingTemperature = temporaryEvaporatingTemperature,
                CondensingTemperature = temporaryCondensingTemperature,
                UsefulSuperheat = usefulSuperheat,
                CondenserOutlet = condenserOutlet,
                CompressorInlet = compressorInlet,
                SubcoolerOutlet = subcoolerOutlet,
                EcoTemperatureDifference = ecoTemperatureDifference,
                EcoMode = operatingConditions.EcoMode
            };

            return systemConditions;
        }

        /// <summary>
        /// Subcooling mode reads the setting as a difference below the bubble temperature, e.g.
        /// 313.15 K - 5 = 308.15 K. Any other mode reads it as the outlet temperature in Celsius,
        /// e.g. 35 becomes 308.15 K.
        /// </summary>
        private static double CalculateCondenserOutletTemperature(double condensingBubbleTemperature, OperatingConditions operatingConditions)
        {
            if (operatingConditions.SubcoolingMode == SubcoolingMode.Subcooling)
            {
                return condensingBubbleTemperature - operatingConditions.SubcoolingModeTemperature;
            }

            return UnitConverter.CelsiusToKelvin(operatingConditions.SubcoolingModeTemperature);
        }

        /// <summary>
        /// A UsefulSuperheatMode of False returns the fixed UsefulSuperheat setting. Otherwise the
        /// whole superheat counts as useful: the setting itself in Superheat mode, or else the
        /// inlet temperature in Celsius minus the evaporating temperature in Celsius, e.g. 20 -
        /// (-10) = 30 K.
        /// </summary>
        internal static double CalculateUsefulSuperheat(double evaporatingTemperature, OperatingConditions operatingConditions)
        {
            if (operatingConditions.UsefulSuperheatMode == UsefulSuperheatMode.False)
            {
                return operatingConditions.UsefulSuperheat;
            }

            if (operatingConditions.SuperheatMode == SuperheatMode.Superheat)
            {
                return operatingConditions.SuperheatModeTemperature;
            }

            return operatingConditions.SuperheatModeTemperature - UnitConverter.KelvinToCelsius(evaporatingTemperature);
        }

        /// <summary>
        /// Superheat mode adds the setting to the evaporating temperature, e.g. 263.15 K + 10 =
        /// 273.15 K. Any other mode takes it as an absolute inlet temperature in Celsius, e.g. 20
        /// becomes 293.15 K.
        /// </summary>
        internal static double CalculateCompressorInletTemperature(double evaporatingTemperature, OperatingConditions operatingConditions)
        {
            if (operatingConditions.SuperheatMode == SuperheatMode.Superheat)
            {
                return evaporatingTemperature + operatingConditions.SuperheatModeTemperature;
            }

            return UnitConverter.CelsiusToKelvin(operatingConditions.SuperheatModeTemperature);
        }

        /// <summary>
        /// Builds a liquid point at the condenser outlet pressure, and the EcoMode then supplies
        /// its temperature.
        /// </summary>
        private static IRefrigerantPoint CreateSubcoolerOutletPropertyPoint(OperatingConditions operatingConditions, IRefrigerantPoint condenserOutlet, IFluidData fluidData)
        {
            RefrigerantPoint subcoolerOutlet = new(new LiquidFluidFunctions(fluidData));
            subcoolerOutlet.SetPressureBoundaryCondition(condenserOutlet.Pressure);
            switch (operatingConditions.EcoMode)
            {
                // AdditionalSubcooling and DeltaTSubcoolerOutTDewEco compute the same value, the
                // condenser outlet temperature minus SubcoolerModeTemperature. The first sets it
                // as a boundary condition, while the second calls UpdateByTemperatureAndPressure
                // with the pressure already on the point.
                case EcoMode.AdditionalSubcooling:
                    double temporarySubcoolerOutletSuperheated = condenserOutlet.Temperature - operatingConditions.SubcoolerModeTemperature;
                    subcoolerOutlet.SetTemperatureBoundaryCondition(temporarySubcoolerOutletSuperheated);
                    return subcoolerOutlet;
                case EcoMode.SubCoolerOutletTemperature:
                    double temperatureInKelvin = UnitConverter.CelsiusToKelvin(operatingConditions.SubcoolerModeTemperature);
                    subcoolerOutlet.SetTemperatureBoundaryCondition(temperatureInKelvin);
                    return subcoolerOutlet;
                case EcoMode.DeltaTSubcoolerOutTDewEco:
                    double temporaryEcoDifference = condenserOutlet.Temperature - operatingConditions.SubcoolerModeTemperature;
                    subcoolerOutlet.UpdateByTemperatureAndPressure(temporaryEcoDifference, subcoolerOutlet.Pressure);
                    return subcoolerOutlet;
                // Auto ignores SubcoolerModeTemperature and sits a fixed 10 K below the condenser
                // outlet, e.g. 308.15 K becomes 298.15 K.
                case EcoMode.Auto:
                    double defaultTemperatureDifference = 10;
                    double temporaryEcoDefaultDifference = condenserOutlet.Temperature - defaultTemperatureDifference;
                    subcoolerOutlet.UpdateByTemperatureAndPressure(temporaryEcoDefaultDifference, subcoolerOutlet.Pressure);
                    return subcoolerOutlet;
                // Any other EcoMode returns null, which GetSystemConditions stores as
                // SubcoolerOutlet.
                default:
                    return null;
            }
        }
    }
}
