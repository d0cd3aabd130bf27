/*
 * Turns one compressor's output into system-level capacities, COP and electrical figures. It then
 * splits those capacities across any per-compressor outputs nested inside that output. Run awaits
 * the compressor and, on failure, returns its error unchanged. Otherwise it calls
 * CalculateSystemOutputs and then AddAdditionalSubSystemOutputs. This order matters because the
 * split reads the totals and mass flow that the first step writes. Refrigeration mode bases COP on
 * evaporator capacity, and every other mode bases it on condenser capacity.
 */
using Tordalio.Selection.Platform.Compressor;
using Tordalio.Selection.Platform.Results;
using Tordalio.Selection.Platform.Utils;

namespace Tordalio.Selection.Platform.CompressorSystem
{
    public class BasicCompressorSystem(ICompressor<CompressorSystemInput> compressor)
        : ICompressorRefrigerantSystem<CompressorSystemInput, CompressorSystemOutput>
    {
        public ICompressor<CompressorSystemInput> Compressor { get; init; } = compressor;

        public async Task<Result<CompressorSystemOutput>> Run(CompressorSystemInput input)
        {
            Result<CompressorOutput> compressorOutputResult = await Compressor.Run(input);

            if (compressorOutputResult.IsFailure)
            {
                return compressorOutputResult.Error!;
            }

            // Only SystemMode.Refrigeration counts here; every other mode takes the condenser path
            // for COP.
            bool isRefrigerationSystem = input.SystemConfig.SystemMode == Domain.Models.SystemMode.Refrigeration;
            CompressorSystemOutput systemOutputs = CalculateSystemOutputs(compressorOutputResult.Value,
                input.FrequencyInverter.Frequency,
                input.SystemConditions, input.FluidData,
                input.SystemConfig.OperatingMode, input.CompressorData.CapacityRegulation, input.Settings.UserMode,
                isRefrigerationSystem);
            AddAdditionalSubSystemOutputs(systemOutputs, compressorOutputResult.Value.CompressorOutputs,
                input.SystemConfig.OperatingMode, isRefrigerationSystem);
            return systemOutputs;
        }

        private CompressorSystemOutput CalculateSystemOutputs(CompressorOutput compressorOutput, int frequency,
            SystemConditions systemConditions,
            Tordalio.FluidData.IFluidData fluidData, Domain.Models.OperatingMode operatingMode,
            int capacityRegulation, Domain.Models.UserMode userMode, bool isRefrigerationSystem)
        {
            // Liquid properties at condenser outlet temperature and high pressure give the
            // enthalpy after the condenser. The local enthalpyAtCompressorInlet below reuses that
            // value.
            double specificVolumeAtCondenserOutlet =
                fluidData.v_L_Tp(systemConditions.CondenserOutletTemperature, systemConditions.HighPressure);
            double enthalpyAfterCondensator =
                fluidData.h_L_Tv(systemConditions.CondenserOutletTemperature, specificVolumeAtCondenserOutlet);
            double enthalpyAtCompressorInlet = enthalpyAfterCondensator;

            // Condenser capacity is mass flow times the enthalpy drop from compressor outlet to
            // condenser exit: 0.5 × (450 − 250) = 100.
            double compressorCondenserCapacity = compressorOutput.MassFlow *
                                                 (compressorOutput.EnthalpyAtCompressorOutlet -
                                                  enthalpyAfterCondensator);
            // Subtracts 5 % of compressor power, so capacity 100 with power 20 gives 99.
            double compressorCondenserCapacityWithRadiation =
                compressorCondenserCapacity - compressorOutput.PowerConsumption * 0.05;
            // Uses the compressor's reported inlet enthalpy minus the condenser-exit enthalpy. The
            // evaporator capacity below uses the vapour enthalpy at the evaporator outlet instead.
            double compressorEvaporatingCapacity = compressorOutput.MassFlow *
                                                   (compressorOutput.EnthalpyAtCompressorInlet -
                                                    enthalpyAtCompressorInlet);

            // Vapour properties are taken at evaporator outlet temperature and low pressure.
            double specificVolumeAtEvaporatorOutlet =
                fluidData.v_V_Tp(systemConditions.EvaporatorOutletTemperature, systemConditions.LowPressure);
            double enthalpyAtEvaporatorOutlet =
                fluidData.h_V_Tv(systemConditions.EvaporatorOutletTemperature, specificVolumeAtEvaporatorOutlet);
            double compressorEvaporatorCapacity = compressorOutput.MassFlow *
                                                  (enthalpyAtEvaporatorOutlet - enthalpyAtCompressorInlet);

            // Cylinder count and series come from the compressor's Product. For the product built
            // by ParallelCompoundCompressor, Series is null.
            bool isCapacityRegulationLow =
                CRUtils.IsCapacityRegulationLow(Compressor.Product.NumberOfCylinders, userMode,
                    Compressor.Product.Series, capacityRegulation);

            // CondensingCapacity repeats CondenserCapacity, and OptimumHighPressure is fixed at 0.
            // COP divides by compressor power, so zero power gives an infinite or NaN value under
            // double arithmetic rather than an exception.
            return new CompressorSystemOutput
            {
                EvaporatorCapacity = compressorEvaporatorCapacity,
                EvaporatingCapacity = compressorEvaporatingCapacity,
                CondenserCapacity = compressorCondenserCapacity,
                CondensingCapacity = compressorCondenserCapacity,
                CondenserCapacityWithRadiation = compressorCondenserCapacityWithRadiation,
                PowerConsumption = compressorOutput.PowerConsumption,
                CurrentConsumption = compressorOutput.CurrentConsumption,
                CosPhi = compressorOutput.CosPhi,
                GeometricDisplacement = compressorOutput.IdealVolumeFlow,
                MassFlow = compressorOutput.MassFlow,
                DGT = compressorOutput.OutletTemperature,
                COP = isRefrigerationSystem
                    ? compressorEvaporatorCapacity / compressorOutput.PowerConsumption
                    : compressorCondenserCapacity / compressorOutput.PowerConsumption,
                OperatingMode = operatingMode,
                OptimumHighPressure = 0,
                CompressorName = Compressor.Product.ProductName,
                Frequency = frequency,
                IsRefrigerantCO2 = compressorOutput.IsRefrigerantCO2,
                MotorVersion = Compressor.Product.MotorVersion,
                CRProductInformation = Compressor.Product.CapacityRegulation?.CRProductInformation,
                IsCapacityRegulationLow = isCapacityRegulationLow
            };
        }

        /// <summary>
        /// Adds one sub-output for each nested compressor output and scales each parent capacity by
        /// that unit's share of the total mass flow. A parent capacity of 100 with total flow 2 and
        /// unit flow 0.5 gives 25. A single compressor whose output has no nested entries adds
        /// nothing.
        /// </summary>
        private static void AddAdditionalSubSystemOutputs(CompressorSystemOutput systemOutputs,
            CompressorOutput[] compressorOutputs,
            Domain.Models.OperatingMode operatingMode, bool isRefrigerationSystem)
        {
            foreach (CompressorOutput compressorOutput in compressorOutputs)
            {
                // Each capacity is divided by the parent mass flow before it is multiplied, so a
                // parent flow of zero yields NaN or infinity, not an exception.
                double subSystemCompressorEvaporatorCapacity =
                    systemOutputs.EvaporatorCapacity / systemOutputs.MassFlow *
                    compressorOutput.MassFlow;
                double subSystemCompressorCondenserCapacity = systemOutputs.CondenserCapacity /
                                                              systemOutputs.MassFlow *
                                                              compressorOutput.MassFlow;

                double subSystemCompressorEvaporatingCapacity = systemOutputs.EvaporatingCapacity /
                                                                systemOutputs.MassFlow *
                                                                compressorOutput.MassFlow;

                double subSystemCompressorCondensingCapacity = systemOutputs.CondensingCapacity /
                                                               systemOutputs.MassFlow *
                                                               compressorOutput.MassFlow;

                double subSystemCompressorCondenserCapacityWithRadiation =
                    systemOutputs.CondenserCapacityWithRadiation /
                    systemOutputs.MassFlow *
                    compressorOutput.MassFlow;

                // Power, current, cos phi, flows, temperature and frequency are copied from the
                // unit's own output, not from the parent. COP is the unit's scaled capacity over
                // its own power.
                systemOutputs.SubSystemOutputs.Add(new CompressorSystemOutput
                {
                    EvaporatorCapacity = subSystemCompressorEvaporatorCapacity,
                    EvaporatingCapacity = subSystemCompressorEvaporatingCapacity,
                    CondenserCapacity = subSystemCompressorCondenserCapacity,
                    CondensingCapacity = subSystemCompressorCondensingCapacity,
                    CondenserCapacityWithRadiation = subSystemCompressorCondenserCapacityWithRadiation,
                    PowerConsumption = compressorOutput.PowerConsumption,
                    MaxCurrent = systemOutputs.MaxCurrent,
                    CurrentConsumption = compressorOutput.CurrentConsumption,
                    CosPhi = compressorOutput.CosPhi,
                    COP = isRefrigerationSystem
                        ? subSystemCompressorEvaporatorCapacity / compressorOutput.PowerConsumption
                        : subSystemCompressorCondenserCapacity / compressorOutput.PowerConsumption,
                    GeometricDisplacement = compressorOutput.IdealVolumeFlow,
                    MassFlow = compressorOutput.MassFlow,
                    DGT = compressorOutput.OutletTemperature,
                    OperatingMode = operatingMode,
                    OptimumHighPressure = 0,
                    CompressorName = compressorOutput.CompressorName,
                    Frequency = compressorOutput.Frequency,
                    CRProductInformation = compressorOutput.CRProductInformation
                });
            }
        }
    }
}
