/*
 * Validates a selection request in two passes: first the raw request against each chosen product's
 * catalogue data, then each compiled compressor-system input against superheat, subcooling,
 * inlet-temperature and capacity-regulation limits. Most checks are static and read only their
 * arguments. The rest call the keyed limits service, product repository and operating-mode service
 * for limit regions, oil suffixes and valid modes. Each check is passed to Then or ThenAsync as a
 * lambda, so it runs only if that call invokes it. The result of one check is the receiver of the
 * next, including from one product or system input to the next.
 */
using Domain;
using Domain.Constants;
using Domain.Enums;
using Domain.Exceptions;
using Domain.Limits;
using Domain.Limits.RegionType;
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Domain.Records;
using Domain.Services;
using Domain.Utils;
using Microsoft.Extensions.DependencyInjection;
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.Inputs;
using Tordalio.Selection.Platform.LegacyCode.LegacyIntegration;
using Tordalio.Selection.Platform.Repositories;
using Tordalio.Selection.Platform.Results;
using Tordalio.Selection.Platform.Services;
using ProductInfo = Domain.Records.ProductInfo;

namespace Tordalio.Selection.Platform.VELVORA.Services
{
    using Tordalio.Selection.Platform.Inputs;
    
    /// <summary>
    /// Input validation for the "VELVORA" platform. It checks raw API inputs before compilation and
    /// compiled per-system inputs afterwards. Each check returns a Result, and the checks are
    /// chained with Then/ThenAsync.
    /// </summary>
    public class VELVORAInputCheckService : IInputCheckService
    {
        /// <summary>
        /// Capacity regulation of 100 is the top of the range: several CR checks return success at
        /// exactly 100, and values above it are rejected.
        /// </summary>
        private const int HundredValue = 100;
        /// <summary>
        /// Cylinder counts used by CheckCRAvailability to bar capacity regulation on eight-cylinder
        /// products and on two-cylinder products outside the Prime2 series.
        /// </summary>
        private const int EightCylinderValue = 8;
        private const int TwoCylinderValue = 2;

        /// <summary>
        /// Supplies limit regions per product, refrigerant, user mode, CR and operating mode; a
        /// null answer makes the region-based checks pass.
        /// </summary>
        private readonly ILimitsService _limitsService;
        /// <summary>
        /// Used for the oil suffix per refrigerant and module, product lookup by name, and whether
        /// an operating mode exists for a product and refrigerant.
        /// </summary>
        private readonly IProductsRepository _productsRepository;
        /// <summary>
        /// Lists the module's valid operating modes, tests operating points against modes, and
        /// builds the error when a point lies outside the hidden-CR region.
        /// </summary>
        private readonly IOperatingModeService _operatingModeService;

        /// <summary>
        /// All three dependencies are resolved under the "VELVORA" key, so this service only sees VELVORA
        /// limits, products and operating modes.
        /// </summary>
        public VELVORAInputCheckService(
            [FromKeyedServices("VELVORA")]
            ILimitsService limitsService,
            [FromKeyedServices("VELVORA")]
            IProductsRepository productsRepository,
            [FromKeyedServices("VELVORA")]
            IOperatingModeService operatingModeService)
        {
            _limitsService = limitsService;
            _productsRepository = productsRepository;
            _operatingModeService = operatingModeService;
        }

        /// <summary>
        /// Checks the raw request for the given products; products are the catalogue records
        /// matching the request, while apiInputs.Products holds what the user typed.
        /// </summary>
        public async Task<Result> ValidateInputs(Product[] products, APIinput apiInputs)
        {
            // CalculationMode.CO gates the refrigerant, FI, operating-mode, oil and motor checks;
            // in any other mode only the capacity-regulation check runs.
            var calculationMode = apiInputs.CalculationConfig.CalculationMode;
            var result = Result.Success();
            foreach (var product in products)
            {
                // Every product gets the same five checks in order, so a request listing two
                // products runs each check twice, once against each product's data.
                if (calculationMode is CalculationMode.CO)
                    result = await result
                        .Then(() => ValidateRefrigerant(product, apiInputs.Refrigerant.Code))
                        .Then(() => ValidateCompressorFICombination(product, apiInputs.FrequencyInverterConfig.Type))
                        .Then(() => ValidateFI(product, apiInputs))
                        .ThenAsync(async () =>
                            await ValidateOperatingModeForCompressorRefrigerantCombination(product, apiInputs))
                        .ThenAsync(async () => await ValidateOperatingMode(product, apiInputs));

                // Capacity regulation is checked for every product whatever the calculation mode,
                // after that product's CO checks.
                result = result.Then(() => ValidateCRInput(product, apiInputs));
            }

            // Oil and motor checks depend on the request as a whole rather than on one product, so
            // they run once after the loop.
            if (calculationMode is CalculationMode.CO)
                result = await result
                    .ThenAsync(async () => await ValidateOilId(apiInputs))
                    .Then(() => ValidateMotor(apiInputs));

            return result;
        }

        /// <summary>
        /// Runs after compilation, when each system input carries converted conditions;
        /// operatingConditions and product are shared by all system inputs.
        /// </summary>
        public async Task<Result> ValidateCompiledInputs(
            IEnumerable<CompressorSystemInput> compressorsSystemInputs,
            OperatingConditions operatingConditions,
            Product product)
        {
            Result result = Result.Success();
            foreach (var input in compressorsSystemInputs)
            {
                // Order within one input: user-mode superheat, Varispeed inlet limit, the
                // superheat group, subcooling, then minimum CR against the limit regions.
                result = await result
                    .Then(() => ValidateUserModeDependentMinSuperheat(input.Refrigerant.Code, input.Settings.UserMode, operatingConditions, input.OperatingPoint))
                    .Then(() => ValidateVarispeedCompressorInletTemperature(input))
                    .ThenAsync(async () => await ValidateSuctionGasSuperheat(input, operatingConditions, product))
                    .Then(() => ValidateSubcooling(input.SystemConditions, input.Settings))
                    .ThenAsync(async () => await ValidateCrMinRegardingLimits(input, operatingConditions.ReferenceTemperature, product));
            }

            return result;
        }

        /// <summary>
        /// Inlet temperature is stored in Kelvin; for example 300 K is 26.85 °C, which is above the
        /// 20 °C ceiling and fails when the inverter is Varispeed.
        /// </summary>
        private static Result ValidateVarispeedCompressorInletTemperature(CompressorSystemInput input)
        {
            var fiType = input.FrequencyInverter.Type;
            var suctionGasTemperature = UnitConverter.KelvinToCelsius(input.SystemConditions.CompressorInlet.Temperature);
            return fiType == FrequencyInverterType.Varispeed && suctionGasTemperature > 20
                ? new SuctionGasLimitationForVarispeedError()
                : Result.Success();
        }

        /// <summary>
        /// Runs seven superheat-related checks in sequence: sign, useful versus total, region-based
        /// minimum, refrigerant minimum, maximum, general minimum and inlet ceiling.
        /// </summary>
        private async Task<Result> ValidateSuctionGasSuperheat(
            CompressorSystemInput input,
            OperatingConditions operatingConditions,
            Product product)
        {
            return await ValidateSuperheat(input)
                .Then(() => ValidateUsefulSuperheat(operatingConditions.UsefulSuperheat, input.SystemConditions.Superheat))
                .ThenAsync(async () => await ValidateRegionBasedSuperheat(input, product))
                .Then(() => ValidateRefrigerantSpecificSuperheat(input))
                .Then(() => ValidateMaximumSuperheat(input.OperatingPoint, input.SystemConditions))
                .Then(() => ValidateMinimumSuperheat(input.OperatingPoint, input.SystemConditions,
                    input.Settings.UnitSystem, operatingConditions.ReferenceTemperature))
                .Then(() => ValidateMaxCompressorInletTemperature(input.SystemConditions));
        }

        /// <summary>
        /// Fails only when the inlet is above 25 °C and either superheat exceeds 50 or the Kelvin
        /// inlet temperature is above TC, which is compared as stored; an inlet of 30 °C with
        /// superheat 40 passes unless TC is lower than the inlet value.
        /// </summary>
        private static Result ValidateMaximumSuperheat(OperatingPoint operatingPoint, SystemConditions systemConditions)
        {
            return UnitConverter.KelvinToCelsius(systemConditions.CompressorInlet.Temperature) > 25 &&
                   (systemConditions.Superheat > 50 ||
                    systemConditions.CompressorInlet.Temperature > operatingPoint.TC)
                ? new MaximumSuperheatExceeded()
                : Result.Success();
        }

        /// <summary>
        /// Any superheat below 5 fails; with a Mean reference temperature the error also carries T0
        /// converted to the request's unit system, which is computed even when no error results.
        /// </summary>
        private static Result ValidateMinimumSuperheat(
            OperatingPoint operatingPoint, 
            SystemConditions systemConditions,
            UnitSystem unitSystem,
            ReferenceTemperature referenceTemperature)
        {
            var (converted_unit, converted_value) = UnitConverter.GetUnitAndConvertedTemperatureForUnitSystem(operatingPoint.T0, unitSystem);
            return systemConditions.Superheat < 5
                ? referenceTemperature == ReferenceTemperature.Mean
                    ? new SuperheatTooLowWithMeanReferenceTempError(converted_value, converted_unit)
                    : new SuperheatTooLowWithoutMeanReferenceTempError()
                : Result.Success();
        }

        /// <summary>
        /// An inlet of 323.15 K (50 °C) still passes; the check fails only above 50 °C.
        /// </summary>
        private static Result ValidateMaxCompressorInletTemperature(SystemConditions systemConditions)
        {
            return UnitConverter.KelvinToCelsius(systemConditions.CompressorInlet.Temperature) > 50
                ? new MaximumCompressorInletTempExceeded()
                : Result.Success();
        }

        /// <summary>
        /// Applies only to regulated operation: it finds the CrMinimum and CrHidden limit regions
        /// and, when the operating point sits inside the CrMinimum region with a CR below the
        /// hidden value, hands its position relative to the CrHidden region to the operating-mode
        /// service.
        /// </summary>
        private async Task<Result> ValidateCrMinRegardingLimits(
            CompressorSystemInput input,
            ReferenceTemperature referenceTemperature,
            Product product)
        {
            // At full capacity no minimum-CR region applies, so the limits service is not queried
            // at all.
            if (input.CompressorData.CapacityRegulation == HundredValue)
                return Result.Success();

            var limitsRegionsForMinCrStep = await _limitsService.GetLimitRegionsForMinCrStep(
                product, input.Refrigerant.Code, input.Settings.UserMode,
                input.SystemConfig.OperatingMode);
            if (limitsRegionsForMinCrStep is null)
                return Result.Success();

            var lrCrMin = limitsRegionsForMinCrStep.FirstOrDefault(lr => lr.Type.Is<CrMinimum>());
            var lrCrHidden = limitsRegionsForMinCrStep.FirstOrDefault(lr => lr.Type.Is<CrHidden>());
            // Both regions must exist and the hidden region must yield its CrHidden data; lacking
            // any of these the check passes rather than fails.
            if (lrCrMin is null || lrCrHidden is null || !lrCrHidden.Type.TryExtract<CrHidden>(out var crHidden))
                return Result.Success();

            var crHiddenValue = crHidden.CrValue;
            // Limit regions are in Celsius while the operating point is held in Kelvin, so it is
            // converted before the position test.
            var opLimitPosition = input.OperatingPoint.Convert(UnitConverter.KelvinToCelsius).GetOPPositionRegardingLimitRegions(lrCrMin);
            // For example CR 40 with a hidden value of 50 and the point inside the CrMinimum
            // region goes on to the hidden-region check; CR 60 returns success.
            if (opLimitPosition.OperatingPointLimitPosition is OperatingPointLimitPosition.In &&
                input.CompressorData.CapacityRegulation < crHiddenValue)
            {
                var opPositionvsCrHidden = input.OperatingPoint.Convert(UnitConverter.KelvinToCelsius)
                    .GetOPPositionRegardingLimitRegions(lrCrHidden);

                return _operatingModeService.ValidateWhenOpOutsideOfLimitRegion(
                    opPositionvsCrHidden,
                    input.SystemConditions.HighPressure,
                    input.SystemConditions.CondenserOutlet.Temperature,
                    referenceTemperature,
                    input.Settings.UnitSystem);
            }

            return Result.Success();
        }

        /// <summary>
        /// Passes when the useful part does not exceed the total: useful 8 with total 10 passes,
        /// equal values pass, useful 12 with total 10 fails.
        /// </summary>
        private Result ValidateUsefulSuperheat(double usefulSuperheat, double superheat)
        {
            return usefulSuperheat <= superheat
                ? Result.Success()
                : Result.Failure(new UsefulSuperheatGreaterThanTotalSuperheatError());
        }

        /// <summary>
        /// Enforces a minimum superheat that applies only inside a SuperheatGreaterThan region for
        /// the requested CR, refrigerant, user mode and operating mode.
        /// </summary>
        private async Task<Result> ValidateRegionBasedSuperheat(CompressorSystemInput input, Product product)
        {
            var regions = await _limitsService.GetLimitRegions(product,
                input.CompressorData.CapacityRegulation,
                input.Refrigerant.Code,
                input.Settings.UserMode,
                input.SystemConfig.OperatingMode);
            if (regions is null)
                return Result.Success();

            var temperatureRegion = regions.FirstOrDefault(r => r.Type.Is<SuperheatGreaterThan>());
            if (temperatureRegion is null ||
                !temperatureRegion.Type.TryExtract<SuperheatGreaterThan>(out var sgt))
                return Result.Success();

            var opLimitPosition = input.OperatingPoint
                .Convert(UnitConverter.KelvinToCelsius)
                .GetOPPositionRegardingLimitRegions(temperatureRegion);
            // Points on or outside the region boundary are not subject to its minimum.
            if (opLimitPosition.OperatingPointLimitPosition is not OperatingPointLimitPosition.In)
                return Result.Success();

            var minSuperHeat = sgt.TemperatureDifference;
            // With a region difference of 10 and superheat 6 this fails and reports T0 in the
            // request's unit system.
            if (input.SystemConditions.Superheat < minSuperHeat)
            {
                var (converted_unit, converted_value) = UnitConverter.GetUnitAndConvertedTemperatureForUnitSystem(input.OperatingPoint.T0, input.Settings.UnitSystem);
                return new SuperheatTooLowDependentOnOperatingPointError(converted_value, converted_unit);
            }

            return Result.Success();
        }

        /// <summary>
        /// Fixed minimums per hydrocarbon refrigerant: R290 below 10 gives an error carrying T0,
        /// R1270 below 20 gives one without it; other refrigerants pass.
        /// </summary>
        private static Result ValidateRefrigerantSpecificSuperheat(CompressorSystemInput input)
        {
            var (converted_unit, converted_value) = UnitConverter.GetUnitAndConvertedTemperatureForUnitSystem(input.OperatingPoint.T0, input.Settings.UnitSystem);
            return input.Refrigerant.Code switch
            {
                RefrigerantHCProperties.R290_Code when input.SystemConditions.Superheat < 10 => new SuperheatTooLowDependentOnOperatingPointError(converted_value, converted_unit),
                RefrigerantHCProperties.R1270_Code when input.SystemConditions.Superheat < 20 => new SuperheatTooLowIndependentOfOperatingPointError(),
                _ => Result.Success()
            };
        }

        private static Result ValidateSubcooling(SystemConditions systemConditions, Settings settings)
        {
            // Negative subcooling fails and reports the condensing bubble temperature rounded to
            // one decimal with the unit's degree symbol.
            if (systemConditions.Subcooling < 0)
            {
                var (converted_unit, converted_value) = UnitConverter.GetUnitAndConvertedTemperatureForUnitSystem(systemConditions.CondensingBubbleTemperature, settings.UnitSystem);
                return new LiquidSubcoolingTooLow(Math.Round(converted_value, 1), converted_unit.GetUnitsDegreesSymbol());
            }

            // The condenser outlet must stay at least 0.2 above the evaporating bubble
            // temperature; for example a bubble of 263.15 and an outlet of 263.3 is below 263.35
            // and fails.
            if (systemConditions.CondenserOutlet.Temperature < systemConditions.EvaporatingBubbleTemperature + 0.2)
                return new LiquidSubcoolingTooHigh();

            return Result.Success();
        }

        /// <summary>
        /// Walks the user's product list: an unknown product name fails at once, a known product
        /// with no oil suffix passes, and a given suffix must equal the one stored for the
        /// request's refrigerant and module.
        /// </summary>
        private async Task<Result> ValidateOilId(APIinput apiInputs)
        {
            var oilSuffix =
                await _productsRepository.GetOilSuffixForProduct(apiInputs.Refrigerant.Code,
                    apiInputs.SystemConfig.Module);
            foreach (var selectedProduct in apiInputs.Products)
            {
                var product = await _productsRepository.GetProductByName(selectedProduct.ProductName);
                if (product is not null)
                {
                    if (selectedProduct.OilSuffix.HasValue == false)
                        continue;
                    if (selectedProduct.OilSuffix == oilSuffix)
                        continue;
                }

                // Reached both for names the repository cannot find and for mismatched suffixes;
                // the first offending entry ends the loop.
                return new InvalidCompressorError();
            }

            return Result.Success();
        }

        /// <summary>
        /// Three rules in order: Prime3 products accept only a Varispeed inverter, any non-static
        /// inverter needs a product frequency range, and a product whose FI type is Static accepts
        /// only a Static inverter.
        /// </summary>
        private static Result ValidateCompressorFICombination(Product product, FrequencyInverterType frequencyInverterType)
        {
            if (product.Series == Series.Prime3 && frequencyInverterType is not FrequencyInverterType.Varispeed)
                return new CompressorWithInternalFIError();

            // The property pattern matches only when both frequency limits are null; a product
            // with just one limit set gets past this rule.
            if (frequencyInverterType is not FrequencyInverterType.Static &&
                product is { MinFrequency: null, MaxFrequency: null })
                return new CompressorHasNoFiError();

            if (product.FIType == FrequencyInverterType.Static &&
                frequencyInverterType is not FrequencyInverterType.Static)
                return new CompressorHasNoFiError();

            return Result.Success();
        }

        /// <summary>
        /// Runs availability first; the boundary and combination checks follow only for products
        /// that have capacity-regulation data, since CheckIfCRInBoundaries reads its Type and Min.
        /// </summary>
        private static Result ValidateCRInput(Product product, APIinput apiInputs)
        {
            var selectedCR = apiInputs.CompressorData.CapacityRegulation;
            var result = CheckCRAvailability(product, apiInputs.Refrigerant.Code, selectedCR);
            if (product.CapacityRegulation is null) 
                return result.Then(Result.Success);

            return result
                .Then(() => CheckIfCRInBoundaries(product, selectedCR))
                .Then(() => CheckCRCombinationWithInputs(apiInputs, selectedCR));
        }

        /// <summary>
        /// At exactly 100 every product passes; otherwise R1270 or eight cylinders rule CR out,
        /// then missing CR data or two cylinders outside Prime2 rule out the mode.
        /// </summary>
        private static Result CheckCRAvailability(Product product, string refrigerantCode, double selectedCR)
        {
            if (selectedCR == HundredValue)
                return Result.Success();

            if (refrigerantCode.Equals(RefrigerantHCProperties.R1270_Code) || product.NumberOfCylinders.Equals(EightCylinderValue))
                return new CrNotAvailableForCompressorRefrigerantError();

            var twoCylinderPrime3 = product.NumberOfCylinders.Equals(TwoCylinderValue) && product.Series != Series.Prime2;
            if (product.CapacityRegulation is null || twoCylinderPrime3)
                return new CrModeNotAvailableError();

            // For VariStep products the selected value is passed to IsVaristep in its string form,
            // so 50.0 arrives as "50"; when IsVaristep returns true the result is
            // InvalidCrValueError.
            return product.CapacityRegulation is { Type: CRType.VariStep, CRProductInformation: not null }
            && product.CapacityRegulation.CRProductInformation.IsVaristep(selectedCR.ToString())
                ? new InvalidCrValueError()
                : Result.Success();
        }

        /// <summary>
        /// Values above 100 fail for every CR type; a lower bound is enforced only for Linear
        /// regulation, where Min 25 with CR 20 fails.
        /// </summary>
        private static Result CheckIfCRInBoundaries(Product product, double selectedCR)
        {
            if (selectedCR > HundredValue)
                return new MaxCrValueExceededError();

            return product.CapacityRegulation.Type == CRType.Linear &&
                   selectedCR < product.CapacityRegulation.Min
                ? new CrValueBelowMinimumError()
                : Result.Success();
        }

        /// <summary>
        /// Reduced capacity needs a Static inverter and an operating mode of None or Standard; at
        /// 100 any inverter and mode pass.
        /// </summary>
        private static Result CheckCRCombinationWithInputs(APIinput apiInputs, double selectedCR)
        {
            if (selectedCR != HundredValue && apiInputs.FrequencyInverterConfig.Type != FrequencyInverterType.Static)
                return new CrAndFiCombinationError();

            return selectedCR != HundredValue && apiInputs.SystemConfig.OperatingMode is not (OperatingMode.None or OperatingMode.Standard)
                ? new CrNotAvaiableForOperatingModeError()
                : Result.Success();
        }

        /// <summary>
        /// Only the first entry of the user's product list is checked; an empty list or a null
        /// first name makes the check pass.
        /// </summary>
        private static Result ValidateMotor(APIinput apiInputs)
        {
            var compressorData = apiInputs.CompressorData;
            var compressorName = apiInputs.Products.FirstOrDefault()?.ProductName;
            if (compressorName is null)
                return Result.Success();

            // The integration call returns a tuple whose result field is a status code; any
            // non-zero code is carried into MotorTechDataError.
            var legacyResult =
                BNP_Integration.GetMotorTechData(compressorName, compressorData, apiInputs.ElectricGrid);
            if (legacyResult.result != 0)
                return new MotorTechDataError(legacyResult.result);

            return Result.Success();
        }

        /// <summary>
        /// The frequency range applies to every inverter type except Static; for example limits of
        /// 25 and 70 with 80 Hz fail with the text "25..70 Hz".
        /// </summary>
        private static Result ValidateFI(Product product, APIinput apiInputs)
        {
            // MinFrequency and MaxFrequency are nullable, and a lifted comparison with null is
            // false, so a missing limit never fails the range test on that side.
            if (apiInputs.FrequencyInverterConfig.Type is not FrequencyInverterType.Static &&
                (apiInputs.FrequencyInverterConfig.Frequency < product.MinFrequency ||
                 apiInputs.FrequencyInverterConfig.Frequency > product.MaxFrequency))
                return new FrequencyNotInRangeError($"{product.MinFrequency}..{product.MaxFrequency} Hz");

            // An External inverter is allowed only with operating mode None or Standard.
            return apiInputs.FrequencyInverterConfig.Type is FrequencyInverterType.External &&
                   apiInputs.SystemConfig.OperatingMode is not (OperatingMode.None or OperatingMode.Standard)
                ? new FiNotAvailableForOperatingModeError()
                : Result.Success();
        }

        /// <summary>
        /// Distinguishes a refrigerant this product does not support but that appears in the
        /// standardized list from a code that is not in that list at all.
        /// </summary>
        private static Result ValidateRefrigerant(Product product, string refrigerantCode)
        {
            return product.ProductRefrigerants.Any(r => r.Refrigerant.Code.Equals(refrigerantCode))
                ? Result.Success()
                : Refrigerants.CompleteListStandardized.Contains(refrigerantCode)
                    ? new CompressorRefrigerantCombinationInvalidError()
                    : new InvalidRefrigerantError();
        }

        /// <summary>
        /// For a chosen mode, it must be valid for the module, the repository must confirm the mode
        /// for this product and refrigerant, and limit regions must exist for it; mode None skips
        /// all three.
        /// </summary>
        private async Task<Result> ValidateOperatingModeForCompressorRefrigerantCombination(Product product,
            APIinput apiInputs)
        {
            var refrigerantCode = apiInputs.Refrigerant.Code;
            var operatingMode = apiInputs.SystemConfig.OperatingMode;
            if (operatingMode is OperatingMode.None)
                return Result.Success();

            var validOperatingModes = _operatingModeService.GetValidOperatingModesForModule();
            if (!validOperatingModes.Contains(operatingMode))
                return new OperatingModeInvalidForModuleError();

            // The regions are fetched even when the repository check below fails, and a null
            // result counts as a missing mode.
            var limitRegions = await _limitsService.GetLimitRegions(product, apiInputs.CompressorData.CapacityRegulation,
                refrigerantCode, apiInputs.Settings.UserMode, operatingMode);
            if (!_productsRepository.DoesOpModeForProductAndRefrigerantExists(product, refrigerantCode, operatingMode)
                || limitRegions is null)
                return new OperatingModeInvalidForCompressorError();

            return Result.Success();
        }

        /// <summary>
        /// Suggests another mode: it fails only when some operating point lies inside one of the
        /// module's other valid modes while none lies inside the selected one.
        /// </summary>
        private async Task<Result> ValidateOperatingMode(Product product, APIinput apiInputs)
        {
            var selectedOperatingMode = apiInputs.SystemConfig.OperatingMode;
            if (selectedOperatingMode is OperatingMode.None)
                return Result.Success();

            // Limits for all modes are loaded once and shared by both membership tests below.
            var limitsData = await _limitsService.GetLimitsDataForAllOperatingModes(product,
                apiInputs.Refrigerant.Code, apiInputs.Settings.UserMode, apiInputs.CompressorData.CapacityRegulation);
            // The selected mode is removed so the first test asks only about alternatives.
            var validOperatingModes = _operatingModeService.GetValidOperatingModesForModule()
                .Where(mode => !mode.Equals(selectedOperatingMode)).ToList();

            var opsAreValidInvalidOpModes =
                _operatingModeService.AreAnyOperatingPointsInsideAnyOperatingMode(product, limitsData,
                    apiInputs.OperatingPoints, validOperatingModes);
            var opsAreValidSelectedMode =
                _operatingModeService.AreAnyOperatingPointsInsideAnyOperatingMode(product, limitsData,
                    apiInputs.OperatingPoints, [selectedOperatingMode]);
            return opsAreValidInvalidOpModes && opsAreValidSelectedMode is false
                ? new ChooseDifferentOperatingModeError()
                : Result.Success();
        }

        /// <summary>
        /// When the superheat setting is not already a difference, it is made one by subtracting T0
        /// in Celsius; for example a setting of 5 with T0 at 263.15 K (-10 °C) gives 15.
        /// </summary>
        private static Result ValidateUserModeDependentMinSuperheat(string refrigerant, UserMode mode,
            OperatingConditions conditions,
            OperatingPoint operatingPoint)
        {
            var relativeSuperheatTemperature = conditions.SuperheatMode == SuperheatMode.UnitsOfExHeading ?
                conditions.SuperheatModeTemperature :
                conditions.SuperheatModeTemperature - UnitConverter.KelvinToCelsius(operatingPoint.T0);
            
            // In USA user mode both R290 and R1270 need at least 5; in every other user mode only
            // R1270 is checked, against 20, so 15 fails there for R1270.
            return mode == UserMode.USA
                ? refrigerant is RefrigerantHCProperties.R290_Code or RefrigerantHCProperties.R1270_Code &&
                  relativeSuperheatTemperature < 5
                    ? new SuperheatTooLowDependentOnUserModeError()
                    : Result.Success()
                : refrigerant == RefrigerantHCProperties.R1270_Code && relativeSuperheatTemperature < 20
                    ? new SuperheatTooLowDependentOnUserModeError()
                    : Result.Success();
        }

        /// <summary>
        /// Zero or positive superheat passes; a negative value picks its error by refrigerant, and
        /// only the R290 variant carries T0 rounded to one decimal with its degree symbol.
        /// </summary>
        private static Result ValidateSuperheat(CompressorSystemInput input)
        {
            if (input.SystemConditions.Superheat >= 0)
                return Result.Success();

            var (converted_unit, converted_value) = UnitConverter.GetUnitAndConvertedTemperatureForUnitSystem(input.OperatingPoint.T0, input.Settings.UnitSystem);
            return input.Refrigerant.Code switch
            {
                RefrigerantHCProperties.R290_Code => new NegativeSuperHeatErrorMin10KRefrigerant(Math.Round(converted_value, 1), converted_unit.GetUnitsDegreesSymbol()),
                RefrigerantHCProperties.R1270_Code => new NegativeSuperHeatErrorMin20KRefrigerant(),
                _ => new NegativeSuperHeatError()
            };
        }
    }
}
