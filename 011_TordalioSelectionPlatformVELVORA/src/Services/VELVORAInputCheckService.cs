/*
 * Validates selection inputs for one product family in two stages. ValidateInputs checks the raw
 * API request for each selected product and refrigerant. ValidateCompiledInputs checks each
 * compiled compressor system input against fixed thresholds and stored limit regions. Each check
 * returns a Result, and the checks are chained in a fixed order through Then and ThenAsync. Limit
 * regions come from the keyed limits service, and product and oil data come from the products
 * repository. Envelope and operating-mode decisions are passed to the operating mode service.
 */
using Tordalio.Selection.Platform.Abstractions.Inputs;
using Microsoft.Extensions.DependencyInjection;
using Tordalio.Selection.Platform.Abstractions.Pipeline;
using Tordalio.Selection.Platform.Abstractions.Repositories;
using Tordalio.Selection.Platform.Services;
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.SystemConditions;
using Domain;
using Domain.Exceptions;
using Tordalio.Selection.Platform.Abstractions.SystemConditions;
using Domain.Limits;
using static Domain.Limits.RegionType;
using Domain.Models.BriroLixEntities;
using Domain.Models;
using Domain.Records;
using Domain.Results;
using Domain.Utils;

namespace Tordalio.Selection.Platform.VELVORA.Services;

/// <summary>
/// Family-specific validator built on the base input check service. It reuses the base motor, grid
/// frequency, useful superheat and subcooling checks and adds the rest itself.
/// </summary>
public class VELVORAInputCheckService : InputCheckServiceBase
{
    /// <summary>
    /// Source of limit regions, limit curves and per-mode limit data for the envelope, superheat,
    /// capacity regulation and operating mode checks.
    /// </summary>
    private readonly ILimitsService _limitsService;
    /// <summary>
    /// Supplies the oil suffix and the product lookups used by ValidateOilId.
    /// </summary>
    private readonly IProductsRepository _productsRepository;
    /// <summary>
    /// Evaluates envelopes and operating points against limit regions, and lists the module's valid
    /// operating modes.
    /// </summary>
    private readonly IOperatingModeService _operatingModeService;

    /// <summary>
    /// All three dependencies are resolved under the "VELVORA" service key.
    /// </summary>
    public VELVORAInputCheckService(
        [FromKeyedServices("VELVORA")] ILimitsService limitsService,
        [FromKeyedServices("VELVORA")] IProductsRepository productsRepository,
        [FromKeyedServices("VELVORA")] IOperatingModeService operatingModeService)
    {
        _limitsService = limitsService;
        _productsRepository = productsRepository;
        _operatingModeService = operatingModeService;
    }

    public override async Task<Result> ValidateInputs(ProductRefrigerant[] productRefrigerants, APIinput apiInputs)
    {
        // The calculation mode sets the scope. Every mode gets the capacity regulation checks and
        // the grid frequency check, but only TypeSpecification adds the inverter, operating mode,
        // oil, motor and critical point checks.
        var cMode = apiInputs.CalculationConfig.CalculationMode;
        
        var res = Result.Success();
        
        foreach (var productRefrigerant in productRefrigerants)
        {
            var product = productRefrigerant.Product;
            
            // res is reassigned on each pass, so the checks for later products are chained onto
            // the outcome of earlier ones instead of starting fresh.
            res = res
                .Then(() => ValidateCRInput(product, apiInputs));
            
            if(cMode == CalculationMode.TypeSpecification){
                res = await res
                    .Then(() => ValidateCompressorFICombination(product, apiInputs.FrequencyInverterConfig.Type))
                    .Then(() => ValidateFI(product, apiInputs))
                    .ThenAsync(async () => await ValidateOperatingModeForCompressorRefrigerantCombination(productRefrigerant, apiInputs))
                    .ThenAsync(async () => await ValidateOperatingMode(productRefrigerant, apiInputs));
            }
        }
        
        if(cMode == CalculationMode.TypeSpecification){
        // These checks run once per request, not once per product. The critical point check looks
        // only at the first product, and First throws on an empty array.
        res = await res
            .ThenAsync(async () => await ValidateOilId(apiInputs))
            .Then(() => base.ValidateMotor(apiInputs))
            .Then(() => ValidateTranscriticalCriticalPointInputs(productRefrigerants.First(), apiInputs));
        }

        // The grid frequency check is appended last in every calculation mode.
        res = res.Then(() => InputCheckServiceBase.ValidateGridFrequency(apiInputs.ElectricGrid.Frequency));

        return res;
    }

    /// <summary>
    /// Applies only to transcritical series and looks only at the first operating point; other
    /// series pass at once.
    /// </summary>
    private static Result ValidateTranscriticalCriticalPointInputs(ProductRefrigerant productRefrigerant, APIinput apiInputs)
    {
        if (!productRefrigerant.Product.Series.IsTranscritical())
            return Result.Success();

        var unitSystem = apiInputs.Settings.UnitSystem;
        var firstOp = apiInputs.OperatingPoints.First();

        // The critical temperature is fixed at 30.98 °C and converted to kelvin (about 304.13 K),
        // because operating point temperatures are held in kelvin.
        var criticalTemp = UnitConverter.CelsiusToKelvin(30.98);

        if (firstOp.T0 > criticalTemp)
        {
            return new EvaporatingTempAboveCriticalError(unitSystem);
        }

        // Outside transcritical mode the cycle must stay subcritical. A condensing temperature
        // above the critical one fails, e.g. TC 308.15 K (35 °C) against about 304.13 K.
        if (apiInputs.SystemConfig.OperatingMode != OperatingMode.TRANSCRITICAL)
        {
            return firstOp.TC > criticalTemp
                ? new CondensingTempAboveCriticalError(unitSystem)
                : Result.Success();
        }

        var highPressurePascal = firstOp.TC;
        var criticalPressurePascal = UnitConverter.BarToPascal(73.773);

        if (highPressurePascal != 0 && highPressurePascal < criticalPressurePascal)
        {
            return new HighPressureBelowCriticalPressureError(unitSystem);
        }

        // A negative subcooling-mode temperature is rejected as a gas cooler outlet range error.
        if (apiInputs.OperatingConditions.SubcoolingModeTemperature < 0)
            return new GasCoolerOutletTempOutsideRangeError();
        
        return Result.Success();
    }


    /// <summary>
    /// Second-stage check, run for each compiled compressor system input. The seven checks run in
    /// the listed order for each input, and all inputs share one product refrigerant and one set of
    /// operating conditions.
    /// </summary>
    public override async Task<Result> ValidateCompiledInputs(
        IEnumerable<CompressorSystemInput> compressorsSystemInputs,
        OperatingConditions operatingConditions,
        ProductRefrigerant productRefrigerant)
    {
        var result = Result.Success();
        
        foreach (var input in compressorsSystemInputs)
        {
            result = await result
                .ThenAsync(async () => await ValidateTranscriticalEnvelope(input, productRefrigerant))
                .Then(() => ValidateUserModeDependentMinSuperheat(input.Refrigerant.Code, input.Settings.UserMode, operatingConditions, input.OperatingPoint))
                .Then(() => ValidateVarispeedCompressorInletTemperature(input))
                .ThenAsync(async () => await ValidateSuctionGasSuperheat(input, operatingConditions, productRefrigerant))
                .Then(() => ValidateGasCoolerOutletTemperature(input.SystemConditions))
                .Then(() => base.ValidateSubcooling(input.SystemConditions, input.Settings.UnitSystem))
                .ThenAsync(async () => await ValidateCrMinRegardingLimits(input, operatingConditions.ReferenceTemperature, productRefrigerant));
        }
        return result;
    }

    /// <summary>
    /// Checks the low and high pressure of a transcritical series against its envelope. Null or
    /// empty limit data gives an UnhandledError naming the product.
    /// </summary>
    private async Task<Result> ValidateTranscriticalEnvelope(CompressorSystemInput input, ProductRefrigerant productRefrigerant)
    {
        var product = productRefrigerant.Product;

        if (!product.Series.IsTranscritical())
            return Result.Success();

        var regions = await _limitsService.GetLimitRegions([productRefrigerant], input.Settings.UserMode,
            input.SystemConfig.OperatingMode, input.CompressorData.CapacityRegulation);

        if (regions == null || regions.Count == 0)
        {
            return new UnhandledError(
                $"No limits data found for product: {product.ProductName}");
        }

        // The envelope is always taken for capacity regulation 100 and the product's motor
        // version, whatever the input's capacity regulation. Only the first matching region is
        // used.
        var envelope = _operatingModeService
            .GetLimitRegionsForSelectedCrAndMotorVersion(regions, 100, product.MotorVersion)
            .First();

        // When high pressure optimisation is on, a nominal bar value replaces the input's high
        // pressure. Otherwise both pressures are converted from pascal to bar to match the
        // envelope.
        var highPressureBar = input.SystemConditions is TranscriticalSystemConditions tsc && tsc.OptimizeHighPressure
            ? NominalHighPressureBarForOptimization(input.FrequencyInverter.Type, product.ProductName)
            : input.SystemConditions.HighPressure.PascalToBar();
        var lowPressureBar = input.SystemConditions.LowPressure.PascalToBar();

        return _operatingModeService.ValidateTranscriticalOperatingPoint(
            envelope, lowPressureBar, highPressureBar, input.Settings.UnitSystem);
    }

    /// <summary>
    /// Internal inverters always give 75 bar. Otherwise a name containing either listed fragment
    /// (matched ordinally and case-sensitively) gives 90 bar, and any other name gives 80 bar.
    /// </summary>
    private static double NominalHighPressureBarForOptimization(FrequencyInverterType fiType, string productName)
    {
        if (fiType == FrequencyInverterType.INTERNAL)
            return 75.0;

        return productName.Contains("8FTE-140", StringComparison.Ordinal) ||
               productName.Contains("8DTE-140", StringComparison.Ordinal)
            ? 90.0
            : 80.0;
    }

    /// <summary>
    /// Only transcritical system conditions are checked; all others pass.
    /// </summary>
    private static Result ValidateGasCoolerOutletTemperature(ISystemConditions systemConditions)
    {
        if (systemConditions is not TranscriticalSystemConditions)
            return Result.Success();

        var outletTemp = systemConditions.CondenserOutlet.Temperature;
        var zeroCelsius = UnitConverter.CelsiusToKelvin(0);

        // The outlet must be at least 0.2 K above the evaporating bubble temperature and not below
        // 0 °C. With a bubble temperature of 263.15 K the first bound is 263.35 K, so an outlet of
        // 270 K passes it but fails the 273.15 K bound.
        var kellyLimitsApply = outletTemp < (systemConditions.EvaporatingBubbleTemperature + 0.2);
        var tenGradsLimitApplies = outletTemp < zeroCelsius;

        if (kellyLimitsApply || tenGradsLimitApplies)
            return new GasCoolerOutletTempOutsideRangeError();
        
        return Result.Success();
    }
    /// <summary>
    /// Returns a copy of the input whose FrequencyInverter.Frequency holds a minimum frequency. The
    /// with-expressions leave the passed input unchanged.
    /// </summary>
    public override async Task<Result<CompressorSystemInput>> ValidateAndGetMinFrequencyInput(CompressorSystemInput input,
        ProductRefrigerant productRefrigerant)
    {
        // Falls back to 0 when the product has no minimum frequency.
        var minFrequency = productRefrigerant.Product.MinFrequency ?? 0;
    
        var series = input.CompressorData.Series;
        var isSeu = series is Series.SEU or Series.SEUC;
    
        // Anything other than an SEU or SEUC series with an external inverter uses the product
        // minimum without consulting the limit curve.
        if (!isSeu || input.FrequencyInverter.Type != FrequencyInverterType.EXTERNAL)
        {
            return input with { FrequencyInverter = input.FrequencyInverter with { Frequency = minFrequency } };
        }
    
        // The requested frequency is truncated to an int before the limit lookup, e.g. 49.9
        // becomes 49.
        var frequencyInput = (int)input.FrequencyInverter.Frequency;
        var limitAndTcMaxResult = await _limitsService.GetLimitConstraintAndMaxAllowedTc<Frequency>(
            frequencyInput, productRefrigerant, input.Settings.UserMode, input.OperatingPoint);
    
        if (limitAndTcMaxResult.IsFailure)
            return limitAndTcMaxResult.Error!;
    
        var (minFrequencyFromCurve, maxAllowedTcKelvin) = limitAndTcMaxResult.Value!;
        minFrequency = minFrequencyFromCurve;
    
        // A request at or above the curve minimum is accepted. The returned input carries the
        // curve minimum, not the requested frequency.
        if (frequencyInput >= minFrequency)
        {
            return input with { FrequencyInverter = input.FrequencyInverter with { Frequency = minFrequency } };
        }
    
        // Below the curve minimum the request fails, and the deviation is the absolute TC
        // difference in the user's unit (Celsius for SI, otherwise Fahrenheit). For example, a
        // maximum TC of 318.15 K and an input TC of 323.15 K give a deviation of 5 in SI and 9
        // otherwise.
        var tempUnit = UnitConverter.GetTemperatureUnit(input.Settings.UnitSystem);
        var (maxAllowedTc, inputTc) = input.Settings.UnitSystem == UnitSystem.SI
            ? (UnitConverter.KelvinToCelsius(maxAllowedTcKelvin), UnitConverter.KelvinToCelsius(input.OperatingPoint.TC))
            : (UnitConverter.KelvinToFahrenheit(maxAllowedTcKelvin), UnitConverter.KelvinToFahrenheit(input.OperatingPoint.TC));
        var diff = Math.Abs(inputTc - maxAllowedTc);
    
        return new HighCondensingTempError(
            suggestedTemperature: maxAllowedTcKelvin,
            temperatureDeviation: diff,
            temperatureUnit: tempUnit
        );
    }

    /// <summary>
    /// Internal inverter compressors fail when the compressor inlet is above 20 °C, while exactly
    /// 20 °C passes. External inverters and no inverter are never limited here.
    /// </summary>
    private static Result ValidateVarispeedCompressorInletTemperature(CompressorSystemInput input)
    {
        var fiType = input.FrequencyInverter.Type;
        var compressorInletTemp = UnitConverter.KelvinToCelsius(input.SystemConditions.CompressorInlet.Temperature);
        return fiType == FrequencyInverterType.INTERNAL && compressorInletTemp > 20
            ? new SuctionGasLimitationForVarispeedError()
            : Result.Success();
    }

    /// <summary>
    /// Superheat checks run from the sign, through the configured useful superheat and the
    /// limit-region and refrigerant minimums, to the maximum superheat and the absolute inlet
    /// temperature bound.
    /// </summary>
    private async Task<Result> ValidateSuctionGasSuperheat(CompressorSystemInput input,
        OperatingConditions operatingConditions, ProductRefrigerant productRefrigerant)
    {
        return await ValidatePositiveSuperheat(input)
            .Then(() => InputCheckServiceBase.ValidateUsefulSuperheat(operatingConditions.UsefulSuperheat, input.SystemConditions.Superheat))
            .ThenAsync(async () => await ValidateRegionBasedSuperheat(input, productRefrigerant))
            .Then(() => ValidateRefrigerantSpecificSuperheat(input))
            .Then(() => ValidateMaximumSuperheat(input.OperatingPoint, input.SystemConditions, productRefrigerant.Product.Series.IsTranscritical()))
            .Then(() => ValidateMinimumSuperheat(input.OperatingPoint, input.SystemConditions, input.Settings.UnitSystem, operatingConditions.ReferenceTemperature))
            .Then(() => ValidateMaxCompressorInletTemperature(input.SystemConditions));
    }

    /// <summary>
    /// Applies only when the compressor inlet exceeds 25 °C. Superheat above 50 fails for every
    /// series. Otherwise transcritical series pass and other series fail when the inlet exceeds TC,
    /// e.g. inlet 303.15 K with superheat 40 and TC 301.15 K fails.
    /// </summary>
    private static Result ValidateMaximumSuperheat(OperatingPoint operatingPoint, ISystemConditions systemConditions, bool isTranscritical)
    {
        var inletTempCelsius = UnitConverter.KelvinToCelsius(systemConditions.CompressorInlet.Temperature);
        if (inletTempCelsius > 25)
        {
            return systemConditions.Superheat > 50 
                ? new MaximumSuperheatExceeded() 
                : isTranscritical ? Result.Success() : systemConditions.CompressorInlet.Temperature > operatingPoint.TC ? new MaximumSuperheatExceeded() : Result.Success();
        }
        return Result.Success();
    }

    /// <summary>
    /// Superheat below 5 fails. The error variant depends on whether the reference temperature is
    /// Mean, and only the Mean variant carries T0 and the display unit.
    /// </summary>
    private static Result ValidateMinimumSuperheat(OperatingPoint operatingPoint, ISystemConditions systemConditions, UnitSystem unitSystem, ReferenceTemperature referenceTemperature)
    {
        var tempUnit = UnitConverter.GetTemperatureUnit(unitSystem);
        return systemConditions.Superheat < 5 
            ? referenceTemperature == ReferenceTemperature.Mean 
                ? new SuperheatTooLowWithMeanReferenceTempError(operatingPoint.T0, tempUnit)
                : new SuperheatTooLowWithoutMeanReferenceTempError() 
            : Result.Success();
    }

    /// <summary>
    /// A fixed upper bound of 50 °C on the compressor inlet, independent of superheat.
    /// </summary>
    private static Result ValidateMaxCompressorInletTemperature(ISystemConditions systemConditions)
    {
        var inletTempCelsius = UnitConverter.KelvinToCelsius(systemConditions.CompressorInlet.Temperature);
        return inletTempCelsius > 50 
            ? new MaximumCompressorInletTempExceeded() 
            : Result.Success();
    }

    /// <summary>
    /// Only part-load capacity regulation is checked; 100 passes at once. Both a CrMinimum and a
    /// CrHidden region are needed, so the input passes if either is absent or the CrHidden data
    /// cannot be extracted.
    /// </summary>
    private async Task<Result> ValidateCrMinRegardingLimits(CompressorSystemInput input,
        ReferenceTemperature referenceTemperature, ProductRefrigerant productRefrigerant)
    {
        if (input.CompressorData.CapacityRegulation == 100)
            return Result.Success();

        var regions = await _limitsService.GetLimitRegionsForMinCrStep(
            [productRefrigerant], input.Settings.UserMode, input.SystemConfig.OperatingMode);

        var minCrRegion = regions?.FirstOrDefault(lr => lr.Type.Is<CrMinimum>());
        var hiddenCrRegion = regions?.FirstOrDefault(lr => lr.Type.Is<CrHidden>());

        if (minCrRegion == null || hiddenCrRegion == null ||
            !hiddenCrRegion.Type.TryExtract<CrHidden>(out var crHiddenRegion))
            return Result.Success();

        var crHiddenValue = crHiddenRegion.CrValue;

        // Operating point temperatures are converted to Celsius before they are positioned against
        // limit regions.
        var opCelsius = input.OperatingPoint.Convert(UnitConverter.KelvinToCelsius);
        var positionRelativeToMinCrLimitRegion =
            Limits.GetOPPositionRegardingLimitRegions(opCelsius, minCrRegion);

        // Only a point inside the minimum-CR region with a capacity regulation below the CrHidden
        // value goes further, e.g. CrHidden 50 with an input of 25. The operating mode service
        // then decides from the point's position in the CrHidden region, the high pressure, the
        // condenser outlet temperature and the reference temperature.
        if (positionRelativeToMinCrLimitRegion.OperatingPointLimitPosition ==
            OperatingPointLimitPosition.InsideLimits &&
            input.CompressorData.CapacityRegulation < crHiddenValue)
        {
            var crHiddenLimitRegionPosition =
                Limits.GetOPPositionRegardingLimitRegions(opCelsius, hiddenCrRegion);
            return _operatingModeService.ValidateWhenOpOutsideOfLimitRegion(
                crHiddenLimitRegionPosition, input.SystemConditions.HighPressure,
                input.SystemConditions.CondenserOutlet.Temperature, referenceTemperature, input.Settings.UnitSystem);
        }

        return Result.Success();
    }

    /// <summary>
    /// Null regions pass. An empty list also passes, because no SuperheatGreaterThan region is then
    /// found.
    /// </summary>
    private async Task<Result> ValidateRegionBasedSuperheat(CompressorSystemInput input, ProductRefrigerant productRefrigerant)
    {
        var regions = await _limitsService.GetLimitRegions([productRefrigerant], input.Settings.UserMode,
            input.SystemConfig.OperatingMode, input.CompressorData.CapacityRegulation);

        if (regions == null)
            return Result.Success();

        var regionForMaxSuperheat = regions.FirstOrDefault(r => r.Type.Is<SuperheatGreaterThan>());

        if (regionForMaxSuperheat == null)
            return Result.Success();

        if (!regionForMaxSuperheat.Type.TryExtract<SuperheatGreaterThan>(out var superheatGreaterThanRegion))
            return Result.Success();

        var opCelsius = input.OperatingPoint.Convert(UnitConverter.KelvinToCelsius);
        var operatingPointPositionRegardingLimitRegion = Limits.GetOPPositionRegardingLimitRegions(opCelsius, regionForMaxSuperheat);

        // Outside the region no minimum applies. Inside it, superheat must reach the region's
        // TemperatureDifference, e.g. a difference of 15 rejects a superheat of 12.
        if (operatingPointPositionRegardingLimitRegion.OperatingPointLimitPosition != OperatingPointLimitPosition.InsideLimits)
            return Result.Success();
        
        var minRegionSh = superheatGreaterThanRegion.TemperatureDifference;

        if (input.SystemConditions.Superheat < minRegionSh)
        {
            var tempUnit = UnitConverter.GetTemperatureUnit(input.Settings.UnitSystem);
            return new SuperheatTooLowDependentOnOperatingPointError(input.OperatingPoint.T0, tempUnit);
        }

        return Result.Success();
    }



    /// <summary>
    /// Fixed minimums by exact refrigerant code: R290 needs 10 and R1270 needs 20, and every other
    /// code passes. Only the R290 error carries T0 and the display unit.
    /// </summary>
    private static Result ValidateRefrigerantSpecificSuperheat(CompressorSystemInput input)
    {
        var tempUnit = UnitConverter.GetTemperatureUnit(input.Settings.UnitSystem);
        return input.Refrigerant.Code switch
        {
            "R290" when input.SystemConditions.Superheat < 10 => new SuperheatTooLowDependentOnOperatingPointError(input.OperatingPoint.T0, tempUnit),
            "R1270" when input.SystemConditions.Superheat < 20 => new SuperheatTooLowIndependentOfOperatingPointError(),
            _ => Result.Success()
        };
    }

    /// <summary>
    /// One oil suffix is looked up for the request's refrigerant and module and compared with every
    /// selected product. The check returns at the first product that the repository does not know
    /// or whose given suffix differs. An empty product list passes.
    /// </summary>
    private async Task<Result> ValidateOilId(APIinput apiInputs)
    {
        var oilSuffix = await _productsRepository.GetOilSuffixForProduct(
            apiInputs.RefrigerantData.Code,
            apiInputs.SystemConfig.Module);

        foreach (var selectedProduct in apiInputs.Products)
        {
            var dbProduct = await _productsRepository.GetProductByName(selectedProduct.ProductName);
            if (dbProduct == null)
                return new InvalidCompressorError();

            // A product without an oil suffix is only checked for existence. Both sides are
            // compared as nullable ints, so a given suffix against a missing looked-up suffix
            // counts as a mismatch.
            if (selectedProduct.OilSuffix is not null &&
                (int?)selectedProduct.OilSuffix != (int?)oilSuffix)
                return new InvalidCompressorError();
        }
        return Result.Success();
    }

    /// <summary>
    /// The SEUC rule is tested first, so an SEUC compressor without an internal inverter reports
    /// that error rather than a missing-inverter error.
    /// </summary>
    private static Result ValidateCompressorFICombination(Product product, FrequencyInverterType frequencyInverterType)
    {
        if (product.Series == Series.SEUC && frequencyInverterType != FrequencyInverterType.INTERNAL)
            return new CompressorOnlyAvailableWithInternalFI();

        // Any requested inverter needs at least one frequency bound on the product.
        if (frequencyInverterType != FrequencyInverterType.WITHOUT)
        {
            if (product.MinFrequency == null && product.MaxFrequency == null)
                return new CompressorHasNoFiError();
        }

        // A product stored as WITHOUT inverter rejects any inverter request, even when it has
        // frequency bounds.
        if (product.FIType == FrequencyInverterType.WITHOUT && frequencyInverterType != FrequencyInverterType.WITHOUT)
            return new CompressorHasNoFiError();

        return Result.Success();
    }

    /// <summary>
    /// Availability runs first. The range and combination checks follow only when the product has
    /// capacity regulation data, since CheckIfCRInBoundaries reads its Type and Min.
    /// </summary>
    private static Result ValidateCRInput(Product product, APIinput apiInputs)
    {
        var selectedCR = apiInputs.CompressorData.CapacityRegulation;

        var validateCrResult = CheckCRAvailability(product, apiInputs.RefrigerantData.Code, selectedCR);
        if (product.CapacityRegulation == null) return validateCrResult.Then(Result.Success);

        return validateCrResult
            .Then(() => CheckIfCRInBoundaries(product, selectedCR))
            .Then(() => CheckCRCombinationWithInputs(apiInputs, selectedCR));
    }
    
    /// <summary>
    /// 100 means full load and passes before any refrigerant or cylinder rule. Otherwise R1270 and
    /// eight-cylinder products reject part load, two-cylinder products reject it unless the series
    /// is HSN, and products without capacity regulation data reject it.
    /// </summary>
    private static Result CheckCRAvailability(Product product, string refrigerantCode, double selectedCR)
    {
        if (selectedCR == 100.0)
            return Result.Success();

        if (refrigerantCode.Equals("R1270") || product.NumberOfCylinders.Equals(8))
            return new CrNotAvailableForCompressorRefrigerantError();

        var modeNotAvailable = product.NumberOfCylinders.Equals(2) &&
                               product.Series != Series.HSN;

        if (product.CapacityRegulation == null || modeNotAvailable)
            return new CrModeNotAvailableError();

        // For CR1Stepped products, a value that the product information marks as varistep is
        // invalid. The value is passed in its string form.
        if (product.CapacityRegulation.Type == CRType.CR1Stepped &&
            product.CapacityRegulation.CRProductInformation is not null &&
            product.CapacityRegulation.CRProductInformation.IsVaristep(selectedCR.ToString()))
            return new InvalidCrValueError();

        return Result.Success();
    }

    /// <summary>
    /// Values above 100 fail for every type. Only CR2Varistepped enforces the product minimum, e.g.
    /// with Min 25 a selection of 10 fails and reports "25%".
    /// </summary>
    private static Result CheckIfCRInBoundaries(Product product, int selectedCR)
    {
        if (selectedCR > 100)
            return new MaxCrValueExceededError();

        if (product.CapacityRegulation.Type == CRType.CR2Varistepped &&
            selectedCR < product.CapacityRegulation.Min)
            return new CrValueBelowMinimumError(
                $"{product.CapacityRegulation.Min}%");

        return Result.Success();
    }

    private static Result CheckCRCombinationWithInputs(APIinput apiInputs, int selectedCR)
    {
        // Part-load capacity regulation cannot be combined with any frequency inverter, while full
        // load with an inverter passes here.
        if (selectedCR != 100 && apiInputs.FrequencyInverterConfig.Type != FrequencyInverterType.WITHOUT)
            return new CrAndFiCombinationError();

        if (!apiInputs.SystemConfig.OperatingMode.IsCompatibleWithCapacityRegulation(selectedCR))
            return new CrNotAvaiableForOperatingModeError();

        return Result.Success();
    }

    /// <summary>
    /// Frequency bounds apply only when an inverter is requested. A null product bound makes its
    /// lifted comparison false, so a missing bound never fails. The message states the range as
    /// min..max Hz.
    /// </summary>
    private static Result ValidateFI(Product product, APIinput apiInputs)
    {
        if (apiInputs.FrequencyInverterConfig.Type != FrequencyInverterType.WITHOUT &&
            (apiInputs.FrequencyInverterConfig.Frequency < product.MinFrequency ||
             apiInputs.FrequencyInverterConfig.Frequency > product.MaxFrequency))
            return new FrequencyNotInRangeError(
                $"{product.MinFrequency}..{product.MaxFrequency} Hz");

        // An external inverter is allowed only in BOOSTER or STANDARD mode, so TRANSCRITICAL with
        // an external inverter fails.
        if (apiInputs.FrequencyInverterConfig.Type == FrequencyInverterType.EXTERNAL &&
            apiInputs.SystemConfig.OperatingMode != OperatingMode.BOOSTER &&
            apiInputs.SystemConfig.OperatingMode != OperatingMode.STANDARD)
            return new FiNotAvailableForOperatingModeError();

        return Result.Success();
    }


    /// <summary>
    /// For any other mode, a null result from the limits service marks the product and refrigerant
    /// as lacking that mode. A returned list passes, even an empty one.
    /// </summary>
    private async Task<Result> ValidateOperatingModeForCompressorRefrigerantCombination(ProductRefrigerant productRefrigerant, APIinput apiInputs)
    {
        var selectedOperatingMode = apiInputs.SystemConfig.OperatingMode;

        // AUTO chooses no mode: the operator generator keeps every stored mode of the product.
        if (selectedOperatingMode == OperatingMode.STANDARD || selectedOperatingMode == OperatingMode.AUTO)
            return Result.Success();
        
        var limitRegions = await _limitsService.GetLimitRegions([productRefrigerant], apiInputs.Settings.UserMode, selectedOperatingMode, apiInputs.CompressorData.CapacityRegulation);
        
        if(limitRegions == null)
        {
            return new OperatingModeInvalidForCompressorError();
        }
        
        return Result.Success();
    }
    
    
    /// <summary>
    /// Suggests another mode only when the operating points fit some other valid mode of the module
    /// and none fits the selected mode. If no point fits any mode, this check passes.
    /// </summary>
    private async Task<Result> ValidateOperatingMode(ProductRefrigerant productRefrigerant, APIinput apiInputs)
    {
        var selectedOperatingMode = apiInputs.SystemConfig.OperatingMode;

        if (selectedOperatingMode == OperatingMode.STANDARD || selectedOperatingMode == OperatingMode.AUTO)
            return Result.Success();
        
        // Limit data is gathered for every stored entry of the product that has the same
        // refrigerant code.
        var productRefrigerants = productRefrigerant.Product.ProductRefrigerants
            .Where(pr => pr.RefrigerantCode == productRefrigerant.RefrigerantCode)
            .ToList();

        var crValue = apiInputs.CompressorData.CapacityRegulation;
        
        var limitsDataForAllOperatingModes = await _limitsService.GetLimitsDataForAllOperatingModes(productRefrigerants,
            apiInputs.Settings.UserMode, crValue);
        
        var allOperatingModesExceptSelected = _operatingModeService.GetValidOperatingModesForModule()
            .Where(mode => !mode.Equals(selectedOperatingMode))
            .ToList();
        
        var anyOperatingPointInRangeOfAnyOtherOperatingMode = _operatingModeService.AreAnyOperatingPointsInsideAnyOperatingMode(productRefrigerant.Product,
            limitsDataForAllOperatingModes, apiInputs.OperatingPoints, allOperatingModesExceptSelected,
            crValue);
        
        var anyOperatingPointInRangeOfSelectedOperatingMode = _operatingModeService.AreAnyOperatingPointsInsideAnyOperatingMode(productRefrigerant.Product,
            limitsDataForAllOperatingModes, apiInputs.OperatingPoints, [selectedOperatingMode],
            crValue);
        
        // Example: BOOSTER is selected, no point lies inside its limits and one lies inside
        // STANDARD limits, so ChooseDifferentOperatingModeError is returned.
        if (anyOperatingPointInRangeOfAnyOtherOperatingMode && !anyOperatingPointInRangeOfSelectedOperatingMode)
        {
            return new ChooseDifferentOperatingModeError();
        }
        
        return Result.Success();
    }

    /// <summary>
    /// In Superheat mode the configured value is the superheat itself. Otherwise it is taken as a
    /// Celsius temperature and T0 is subtracted, e.g. 5 °C with T0 268.15 K (-5 °C) gives 10.
    /// </summary>
    private static Result ValidateUserModeDependentMinSuperheat(string refrigerant, UserMode mode,
        OperatingConditions conditions, OperatingPoint operatingPoint)
    {
        var superheatValue = conditions.SuperheatMode == SuperheatMode.Superheat
            ? conditions.SuperheatModeTemperature
            : conditions.SuperheatModeTemperature - UnitConverter.KelvinToCelsius(operatingPoint.T0);

        // OEM users need 5 for R290 and R1270. All other user modes need 20 for R1270 and set no
        // minimum here for other refrigerants.
        return mode switch
        {
            UserMode.OEM when refrigerant is "R290" or "R1270" && superheatValue < 5 =>
                new SuperheatTooLowDependentOnUserModeError(),
            UserMode.OEM => Result.Success(),
            _ when refrigerant == "R1270" && superheatValue < 20 => new SuperheatTooLowDependentOnUserModeError(),
            _ => Result.Success()
        };
    }

    /// <summary>
    /// Zero superheat passes. Negative superheat fails with an error chosen by refrigerant code,
    /// and R290 and R1270 get their own variants.
    /// </summary>
    private static Result ValidatePositiveSuperheat(CompressorSystemInput input)
    {
        return input.SystemConditions.Superheat >= 0
            ? Result.Success()
            : input.Refrigerant.Code switch
            {
                "R290" => new NegativeSuperHeatErrorMin10KRefrigerant(input.OperatingPoint.T0,
                    UnitConverter.GetTemperatureUnit(input.Settings.UnitSystem)),
                "R1270" => new NegativeSuperHeatErrorMin20KRefrigerant(),
                _ => new NegativeSuperHeatError()
            };
    }
}
