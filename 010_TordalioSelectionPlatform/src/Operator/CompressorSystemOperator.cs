/*
 * Runs a compressor-based refrigerant system once per operating-point input and turns the results
 * into a CompressorSystemReport. CalculateReport runs all inputs concurrently, pairs each input
 * with its output by position, and passes the pairs to BuildReport. BuildReport appends oil
 * suffixes to the compressor names, validates a minimum inverter frequency per input, reruns each
 * input under its norm conditions, and then works out frequency limits and the capacity range
 * between them. The outputs are changed in place across these steps, so their order matters: the
 * MinFrequency written during validation is read later by ProcessFrequencyLimits. The first
 * failure at any stage ends the run and its error is returned.
 */
using Tordalio.FluidData;
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.DbContexts;
using Tordalio.Selection.Platform.Inputs;
using Tordalio.Selection.Platform.Repositories;
using Tordalio.Selection.Platform.Results;
using Tordalio.Selection.Platform.Services;
using Tordalio.Selection.Platform.SystemComponents.Compressor;
using Domain;
using Domain.Exceptions;
using Domain.Extensions;
using Domain.Limits.RegionType;
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Domain.Records;
using Domain.Utils;

namespace Tordalio.Selection.Platform.Operator
{
    public class CompressorSystemOperator : Operator<CompressorSystemInput, CompressorSystemOutput>
    {
        public CompressorSystemOperator(
            ICompressorRefrigerantSystem<CompressorSystemInput, CompressorSystemOutput> refrigerantSystem,
            APIinput apiInput, SystemConditionsOperatingMode[] conditionsAndModes,
            IEnumerable<CompressorSystemInput> compressorSystemInputs,
            IEnumerable<SystemConditions> normSystemConditionsPerOP,
            IFluidData fluidData,
            IDbContext dbContext,
            ILimitsService limitsService,
            IProductsRepository productsRepository)
            : base(refrigerantSystem, apiInput,
                conditionsAndModes, compressorSystemInputs, normSystemConditionsPerOP, fluidData, dbContext, limitsService, productsRepository)
        {
            // The reported total nominal displacement is taken from the one product of the
            // refrigerant system.
            SystemInfo = new RefrigerantSystemInfo
            {
                TotalNominalDisplacement = refrigerantSystem.Product.NominalDisplacement
            };
        }

        /// <summary>
        /// Exposes RefrigerantSystem typed as the compressor-system interface, for access to
        /// Product and GetCompressor.
        /// </summary>
        public ICompressorRefrigerantSystem<CompressorSystemInput, CompressorSystemOutput> CompressorSystem =>
            (ICompressorRefrigerantSystem<CompressorSystemInput, CompressorSystemOutput>)RefrigerantSystem;

        public override async Task<Result<ISystemReport>> CalculateReport()
        {
            // Task.WhenAll waits for every run, even after one fails, and keeps the results in
            // input order.
            var results = await Task.WhenAll(CompressorSystemInputs
                .Select(RefrigerantSystem.Run));

            // Only the first failure's error is returned; any others are dropped.
            if (results.Any(output => output.IsFailure))
                return results.First(output => output.IsFailure).Error!;

            // Zip pairs by position, which is correct because WhenAll preserves the order of
            // CompressorSystemInputs.
            var inputsAndOutputs = CompressorSystemInputs.Zip(
                results.Select(o => o.Value!)).ToList();
            return await BuildReport(inputsAndOutputs);
        }

        protected override async Task<Result<ISystemReport>> BuildReport(
            IList<(CompressorSystemInput input, CompressorSystemOutput output)> inputsAndOutputs)
        {
            await AppendOilSuffixes(inputsAndOutputs);

            // Seeding with a success means an empty list skips the loop and does not fail.
            var result = Result.Success(CompressorSystem.Product.MinFrequency.GetValueOrDefault());

            foreach (var (input, output) in inputsAndOutputs)
            {
                // Each validated minimum is stored on its output; the first failure stops the
                // loop, so later outputs get no MinFrequency.
                result = await ValidateAndGetMinFrequency(input);
                if (result.IsSuccess)
                    output.MinFrequency = result.Value;
                else
                    break;
            }

            if (result.IsFailure)
                return result.Error!;


            // Each pair is matched with the norm conditions at the same position; if the sequences
            // differ in length, Zip drops the surplus items.
            var outputs = await ProcessSingleCompressorOutputs(
                inputsAndOutputs.Zip(NormSystemConditionsPerOP, (io, sc) => ((io.input, sc), io.output)));

            if (outputs.Any(output => output.IsFailure))
                return outputs.First(output => output.IsFailure).Error!;

            // All results are successes at this point, so Value can be read without a check.
            var compressorSystemOutput = outputs.Select(output => output.Value!).ToArray();

            return new CompressorSystemReport(this, compressorSystemOutput);
        }

        private async Task AppendOilSuffixes(IEnumerable<(CompressorSystemInput input, CompressorSystemOutput output)> results)
        {
            foreach (var (input, output) in results)
            {
                // The suffix is looked up by refrigerant code and module; the module is taken to
                // be non-null.
                var oilSuffix = await ProductsRepository.GetOilSuffixForProduct(input.Refrigerant.Code, input.SystemConfig.Module!);

                if (oilSuffix.HasValue)
                {
                    output.CompressorName += oilSuffix.Value;
                }
            }
        }

        private async Task<Result<CompressorSystemOutput>[]> ProcessSingleCompressorOutputs(
            IEnumerable<((CompressorSystemInput input, SystemConditions conditions) input, CompressorSystemOutput output)> results)
        {
            return await Task.WhenAll(results.Select(async res =>
            {
                // The `with` copy replaces only the conditions, so the original input stays
                // unchanged for the frequency-limit step below.
                var newInput = res.input.input with { SystemConditions = res.input.conditions };

                var result = await CompressorSystem.Run(newInput);

                // Norm capacity is set only when the norm run succeeds and the inlet temperature
                // is at or above the evaporating temperature; otherwise it is null. A failed norm
                // run does not fail the output.
                res.output.NormEvaporatingCapacity = result.IsSuccess
                                                     && newInput.SystemConditions.CompressorInlet.Temperature >=
                                                     newInput.SystemConditions.EvaporatingTemperature
                    ? result.Value.EvaporatingCapacity
                    : null;

                // Frequency limits use the original input and the compressor selected for its own
                // conditions, not the norm ones.
                var result2 = await ProcessFrequencyLimits(res.output, res.input.input,
                    CompressorSystem.GetCompressor(res.input.input.SystemConditions));

                if (result2.IsFailure)
                    return (Result<CompressorSystemOutput>)result2.Error!;

                return (Result<CompressorSystemOutput>)res.output;
            }));
        }


        private static async Task<Result> ProcessFrequencyLimits(CompressorSystemOutput output, CompressorSystemInput input,
            ICompressor<CompressorSystemInput, CompressorSystemOutput> compressor)
        {
            // Values already on the output, such as the MinFrequency set during validation, take
            // precedence over the product's values.
            var maxFreq = output.MaxFrequency ?? compressor.Product.MaxFrequency;
            var minFreq = output.MinFrequency ?? compressor.Product.MinFrequency;

            // With no inverter, or a missing bound, both frequencies are set to 0 and the min/max
            // capacities are left as they are.
            if (!minFreq.HasValue || !maxFreq.HasValue || input.FrequencyInverter.Type == FrequencyInverterType.None)
            {
                output.MinFrequency = 0;
                output.MaxFrequency = 0;
                return Result.Success();
            }

            output.MinFrequency = minFreq.Value;

            // The run at the minimum frequency supplies the mass flow and power used for the lower
            // capacity bound.
            var compressorOutputMinFrequency = await RunCompressorAtFrequency(minFreq.Value, compressor, input);

            if (compressorOutputMinFrequency.IsFailure)
                return compressorOutputMinFrequency.Error!;

            var minMassFlow = compressorOutputMinFrequency.Value.MassFlow;

            var compressorOutputMaxFrequency = await CalcAtHighestValidFrequency(minFreq.Value, compressor, input);

            if (compressorOutputMaxFrequency.IsFailure)
                return compressorOutputMaxFrequency.Error!;

            var maxMassFlow = compressorOutputMaxFrequency.Value.MassFlow;
            output.MaxFrequency = compressorOutputMaxFrequency.Value.Frequency;

            // For CO2 the reference capacity is EvaporatingCapacity; other refrigerants use
            // EvaporatorCapacity.
            if (input.Refrigerant.IsRefrigerantCO2)
            {
                output.MinEvaporatorCapacity =
                    CalculateCapacityForDifferentMassflow(output.EvaporatingCapacity, output.MassFlow, minMassFlow);

                output.MaxEvaporatorCapacity =
                    CalculateCapacityForDifferentMassflow(output.EvaporatingCapacity, output.MassFlow, maxMassFlow);
            }
            else
            {
                output.MinEvaporatorCapacity =
                    CalculateCapacityForDifferentMassflow(output.EvaporatorCapacity, output.MassFlow, minMassFlow);

                output.MaxEvaporatorCapacity =
                    CalculateCapacityForDifferentMassflow(output.EvaporatorCapacity, output.MassFlow, maxMassFlow);
            }

            // Condenser capacity is the evaporator capacity plus the power drawn at the same
            // frequency.
            output.MinCondenserCapacity = output.MinEvaporatorCapacity +
                                          compressorOutputMinFrequency.Value.PowerConsumption;
            output.MaxCondenserCapacity = output.MaxEvaporatorCapacity + compressorOutputMaxFrequency.Value.PowerConsumption;

            return Result.Success();
        }

        private static double CalculateCapacityForDifferentMassflow(double capacityAtReferenceCondition,
            double massFlowAtReferenceCondition, double massFlowAtDifferentCondition)
        {
            // Capacity is scaled linearly with mass flow, e.g. 10 kW at 0.05 kg/s scaled to 0.03
            // kg/s gives 6 kW. A reference mass flow of zero gives infinity or NaN, not an
            // exception.
            return (capacityAtReferenceCondition * massFlowAtDifferentCondition) / massFlowAtReferenceCondition;
        }

        private static async Task<Result<CompressorSystemOutput>> RunCompressorAtFrequency(double frequency,
            ICompressor<CompressorSystemInput, CompressorSystemOutput> compressor, CompressorSystemInput input)
        {
            // Only the frequency changes; the inverter type is carried over from the input.
            var newInput = input with {FrequencyInverter = new FrequencyInverterConfig
            {
                Type = input.FrequencyInverter.Type,
                Frequency = frequency
            }};
            var result = await compressor.Run(newInput);

            if (result.IsFailure)
                return Result.Failure<CompressorSystemOutput>(result.Error!);

            // A fresh output object receives the compressor's state, so the caller's output is not
            // overwritten by this probe run.
            var output = new CompressorSystemOutput();
            compressor.WriteOutput(output);

            return output;
        }

        private static async Task<Result<CompressorSystemOutput>> CalcAtHighestValidFrequency(double minFreq,
            ICompressor<CompressorSystemInput, CompressorSystemOutput> compressor, CompressorSystemInput input)
        {
            var validMaxFrequency = minFreq;
            Result<CompressorSystemOutput> result;

            var maxFreq = compressor.Product.MaxFrequency!.Value;

            // The product maximum is tried first, and a success there is returned at once with no
            // search.
            result = await RunCompressorAtFrequency(maxFreq, compressor, input);
            if (result.IsSuccess)
                return result;

            // Only a current limit or iteration-range error leads to a search for a lower valid
            // frequency; any other error is returned.
            if (result.Error is not MaxCurrentExceededInFiError
                and not IterationRangeExceededError)
                return (Result<CompressorSystemOutput>)result.Error!;

            var lowFrequency = minFreq;
            var highFrequency = maxFreq;

            // Bisects between minFreq and maxFreq until the interval is narrower than 0.001. With
            // 30 and 70, the first probe is 50: if it succeeds, 50 becomes the lower bound, and if
            // the current limit is exceeded, 50 becomes the upper bound. An
            // IterationRangeExceededError inside the loop is returned as a failure.
            while (highFrequency - lowFrequency >= 0.001)
            {
                var midFrequency = (lowFrequency + highFrequency) / 2;

                result = await RunCompressorAtFrequency(midFrequency, compressor, input);
                if (result.IsFailure)
                {
                    if (result.Error is MaxCurrentExceededInFiError)
                    {
                        highFrequency = midFrequency;
                    }
                    else
                    {
                        return (Result<CompressorSystemOutput>)result.Error!;
                    }
                }
                else
                {
                    validMaxFrequency = midFrequency; // Valid frequency found
                    lowFrequency = midFrequency;
                }
            }

            // The best frequency found is truncated toward zero to a whole number (e.g. 57.83
            // becomes 57) and run again; its Frequency becomes the output's MaxFrequency.
            return await RunCompressorAtFrequency((int)validMaxFrequency, compressor, input);
        }

        private async Task<Result<double>> ValidateAndGetMinFrequency(CompressorSystemInput input)
        {
            // Falls back to the product minimum, or 0 if the product has none.
            var minFrequency = CompressorSystem.Product.MinFrequency.GetValueOrDefault();
            var series = input.CompressorData.Series;

            // Region-based validation applies only to these two series when a frequency inverter
            // is fitted.
            if (series is not ( Series.StarSLy or Series.StarSyLogic )
                || input.FrequencyInverter.Type != FrequencyInverterType.FrequencyInverter)
                return minFrequency;

            var operatingMode = input.SystemConfig.OperatingMode;

            var limitRegions = await LimitsService.GetLimitRegions([CompressorSystem.Product],
                input.CompressorData.CapacityRegulation,
                input.Refrigerant.Code, APIinput.Settings.UserMode, operatingMode);

            if (limitRegions == null)
                return new NotSupportedException("Limit regions missing in the DataBase.");

            // Limit regions are compared in Celsius, while the operating point is stored in
            // Kelvin.
            var celsiusOperatingPoint = input.OperatingPoint.Convert(UnitConverter.KelvinToCelsius);

            var frequencyAndMaxTCSet =
                LimitsService.GetLimitConstraintAndMaxTCSet<Frequency>(limitRegions, celsiusOperatingPoint.T0);

            // If every constraint allows a higher TC than the operating point, the product minimum
            // stands; an empty set also ends here.
            if (frequencyAndMaxTCSet.All(x => x.MaxTC > celsiusOperatingPoint.TC))
            {
                return minFrequency;
            }

            minFrequency = LimitsService.GetMinRegionConstraintBasedOnTC(frequencyAndMaxTCSet,
                celsiusOperatingPoint.TC);

            var frequencyInput = input.FrequencyInverter.Frequency;

            // Returns the raised minimum, not the requested frequency, when the request meets it.
            if (frequencyInput >= minFrequency)
                return minFrequency;

            // Otherwise the error reports the TC allowed at the requested frequency and the
            // distance from the operating TC, both in the user's unit system.
            var (temperatureUnit, maxAllowedTC) =
                GetMaxAllowedTCWithTemperatureUnit(frequencyAndMaxTCSet, frequencyInput, APIinput.Settings.UnitSystem);

            var operatingPointTC = UnitConverter.GetUnitAndConvertedTemperatureForUnitSystem(input.OperatingPoint.TC,
                APIinput.Settings.UnitSystem).Item2;

            return new HighCondensingTempError(maxAllowedTC, Math.Abs(operatingPointTC - maxAllowedTC),
                temperatureUnit);
        }

        private (TemperatureUnit, double) GetMaxAllowedTCWithTemperatureUnit(
            SortedSet<LimitConstraintAndMaxTc> frequencyAndMaxTCSet, double frequencyInput, UnitSystem unitSystem)
        {
            // These are the neighbours that bracket the requested frequency in the sorted set: the
            // last constraint below it and the first at or above it.
            var regionCoordinate1 =
                frequencyAndMaxTCSet.LastOrDefault(x => x.LimitConstraint < frequencyInput);

            var regionCoordinate2 =
                frequencyAndMaxTCSet.FirstOrDefault(x => x.LimitConstraint >= frequencyInput);

            double tcMax;

            // With no constraint below the requested frequency, the first one at or above it sets
            // the limit directly.
            if (regionCoordinate1.Equals(default(LimitConstraintAndMaxTc)))
            {
                tcMax = regionCoordinate2.MaxTC;
            }
            else
            {
                // Interpolates linearly from the lower neighbour. For example, from (30 Hz, 50 °C)
                // with a gradient of 0.5 °C per Hz, a request of 40 Hz gives 55 °C.
                var temperatureSlopeNegative =
                    LimitsService.GetTemperatureAndConstraintGradient(regionCoordinate1, regionCoordinate2);

                tcMax = regionCoordinate1.MaxTC + temperatureSlopeNegative *
                    (frequencyInput - regionCoordinate1.LimitConstraint);
            }

            // The limit is rounded toward zero to one decimal (55.37 becomes 55.3), then converted
            // from Celsius to Kelvin before conversion to the chosen unit system.
            var (unit, tcAllowedInSelectedUnit) = UnitConverter.GetUnitAndConvertedTemperatureForUnitSystem(
                UnitConverter.CelsiusToKelvin(Math.Round(tcMax, 1, MidpointRounding.ToZero)), unitSystem);

            return (unit, tcAllowedInSelectedUnit);
        }
    }
}
