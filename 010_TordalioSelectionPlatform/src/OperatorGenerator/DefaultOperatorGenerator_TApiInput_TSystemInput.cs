/*
 * Builds compressor-system operators from an API request in one of two calculation modes, and
 * returns errors as failed Results rather than throwing them. Before dispatching,
 * GenerateOperators writes the refrigerant's oil suffix into the request. The type-specification
 * path checks one named product and yields exactly one result. The capacity-specification path
 * searches a whole series and yields one result per surviving or rejected candidate. Both paths
 * use GetProductRefrigerantsWithValidation to filter and order candidates by operating mode and to
 * derive system conditions from the first operating point. Each then maps system inputs, runs the
 * compiled-input check and passes the survivors to BuildOperator.
 */
using BelraNex;
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.Inputs;
using Tordalio.Selection.Platform.Abstractions.Operator;
using Tordalio.Selection.Platform.Abstractions.OperatingConditionsProcessors;
using Tordalio.Selection.Platform.Abstractions.OperatorGenerator;
using Tordalio.Selection.Platform.Abstractions.Pipeline;
using Tordalio.Selection.Platform.Abstractions.Repositories;
using Tordalio.Selection.Platform.Abstractions.SystemConditions;
using Tordalio.Selection.Platform.Abstractions.SystemFactories;
using Tordalio.Selection.Platform.LegacyCode.LegacyIntegration;
using Tordalio.Selection.Platform.Operator;
using Tordalio.Selection.Platform.Utils;
using Domain.Constants;
using Domain.Exceptions;
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Domain.Records;
using Domain.Results;
using Microsoft.Extensions.DependencyInjection;

namespace Tordalio.Selection.Platform.OperatorGenerator;

/// <summary>
/// The module registers this generator and every collaborator under its Id; each collaborator is
/// resolved with the key this generator was resolved with ([FromKeyedServices] inherits the key).
/// </summary>
public class DefaultOperatorGenerator<TApiInput, TSystemInput> : IOperatorGenerator<TApiInput> where TApiInput: APIinput where TSystemInput: CompressorSystemInput
{
    /// <summary>
    /// Set once in the constructor and read by the generation paths; the generator keeps no
    /// per-request state in fields, and each request's data travels through method parameters.
    /// </summary>
    private readonly IFluidData _fluidData;
    private readonly ILimitsService _limitsService;
    private readonly IProductsRepository _productsRepository;
    private readonly IOperatingModeService _operatingModeService;
    private readonly INormOperatingConditionsProvider _normConditionsProvider;
    private readonly IOperatingConditionsProcessorFactory _processorFactory;
    private readonly IInputCheckService _inputCheckService;
    private readonly IOutputCheckService _outputCheckService;
    private readonly ISystemFactory<TApiInput, TSystemInput> _systemFactory;

    /// <summary>
    /// fluidData is the only parameter without [FromKeyedServices], so it is resolved without a
    /// key, while every other collaborator shares this generator's key.
    /// </summary>
    public DefaultOperatorGenerator(IFluidData fluidData,
        [FromKeyedServices]
        ILimitsService limitsService,
        [FromKeyedServices]
        IProductsRepository productsRepository,
        [FromKeyedServices]
        IOperatingModeService operatingModeService,
        [FromKeyedServices]
        INormOperatingConditionsProvider normConditionsProvider,
        [FromKeyedServices]
        IOperatingConditionsProcessorFactory processorFactory,
        [FromKeyedServices]
        IInputCheckService inputCheckService,
        [FromKeyedServices]
        IOutputCheckService outputCheckService,
        [FromKeyedServices]
        ISystemFactory<TApiInput, TSystemInput> systemFactory)
    {
        _fluidData = fluidData;
        _limitsService = limitsService;
        _productsRepository = productsRepository;
        _operatingModeService = operatingModeService;
        _normConditionsProvider = normConditionsProvider;
        _processorFactory = processorFactory;
        _inputCheckService = inputCheckService;
        _outputCheckService = outputCheckService;
        _systemFactory = systemFactory;
    }

    public async Task<IEnumerable<Result<IOperator>>> GenerateOperators(TApiInput apiInput)
    {
        // The request is changed in place before dispatch, so every later step that reads
        // RefrigerantData, including the BNP_Standard check, already sees the resolved suffix.
        await ResolveOilSuffix(apiInput);

        // An unknown calculation mode throws NotSupportedException instead of becoming a failed
        // Result, unlike every other rejection in this class.
        return apiInput.CalculationConfig.CalculationMode switch
        {
            CalculationMode.TypeSpecification => await GenerateTypeSpecificationOperators(apiInput),
            CalculationMode.CapacitySpecification => await GenerateCapacitySpecificationOperators(apiInput),
            _ => throw new NotSupportedException($"Calculation mode {apiInput.CalculationConfig.CalculationMode} is not supported.")
        };
    }

    private async Task ResolveOilSuffix(TApiInput apiInput)
    {
        // Overwrites any OilSuffix already on the request with the repository's value for this
        // refrigerant code and module.
        apiInput.RefrigerantData.OilSuffix = await _productsRepository.GetOilSuffixForProduct(apiInput.RefrigerantData.Code, apiInput.SystemConfig.Module);
    }

    /// <summary>
    /// Norm system conditions come from GetNormSystemConditionsPerOP as a deferred LINQ sequence,
    /// so they are computed only when the operator enumerates them.
    /// </summary>
    private CompressorSystemOperator<TSystemInput> BuildOperator(
        TApiInput apiInput,
        ProductRefrigerant productRefrigerant,
        SystemConditionsOperatingMode[] conditionsAndModes,
        IEnumerable<TSystemInput> compressorSystemInput
    )
    {
        var normSystemConditions = GetNormSystemConditionsPerOP(apiInput);

        // The system factory first builds the system for the chosen product refrigerant, and
        // ToDefaultOperator then bundles that system with the inputs, conditions and check
        // services into one operator.
        return _systemFactory.GetSystem(apiInput, productRefrigerant, _fluidData)
            .ToDefaultOperator(apiInput, conditionsAndModes, compressorSystemInput, normSystemConditions, _fluidData, _limitsService, _productsRepository, _inputCheckService, _outputCheckService);
    }

    /// <summary>
    /// Runs four stages (find, validate, map, compiled check), and the first failing stage's error
    /// becomes the single element of the returned list.
    /// </summary>
    private async Task<IEnumerable<Result<IOperator>>> GenerateTypeSpecificationOperators(TApiInput apiInput)
    {
        var candidatesResult = await FindTypeSpecCandidates(apiInput);
        if (candidatesResult.IsFailure) return [candidatesResult.Error];

        var validated = await ValidateTypeSpecCandidate(candidatesResult.Value, apiInput);
        if (validated.IsFailure) return [validated.Error];
        var (productRefrigerant, conditionsAndMode) = validated.Value;

        // The mapped inputs are materialised with ToArray, so the check and the operator receive
        // the same instances instead of re-running the mapping.
        var systemInput = _systemFactory.MapSystemInputs(apiInput, [conditionsAndMode]).ToArray();
        var typeSpecValidation = await _inputCheckService.ValidateCompiledInputs(systemInput, apiInput.OperatingConditions, productRefrigerant);
        if (typeSpecValidation.IsFailure) return [typeSpecValidation.Error];

        return [BuildOperator(apiInput, productRefrigerant, [conditionsAndMode], systemInput)];
    }

    /// <summary>
    /// Only the first entry of Products is looked up; any further products in the request are
    /// ignored on this path.
    /// </summary>
    private async Task<Result<ProductRefrigerant[]>> FindTypeSpecCandidates(TApiInput apiInput)
    {
        // An empty product list is rejected with the same error as an unknown product name.
        if (apiInput.Products.Count == 0)
            return new InvalidCompressorError();

        var productName = apiInput.Products[0].ProductName;
        var refrigerantCode = apiInput.RefrigerantData.Code;
        var requestedMode = apiInput.SystemConfig.OperatingMode;

        // Existence is checked first, so an unknown product reports InvalidCompressorError rather
        // than a refrigerant error.
        var productExists = await _productsRepository.ProductExistsAsync(productName);
        if (!productExists) return new InvalidCompressorError();

        var productRefrigerants =
            await _productsRepository.GetProductRefrigerantsByProductAndRefrigerant(productName, refrigerantCode);

        // With no product-refrigerant rows, a code found in the standardized refrigerant list
        // means the pairing is unsupported; any other code is treated as an invalid refrigerant.
        if (productRefrigerants.Length == 0)
            return Refrigerants.CompleteListStandardized.Contains(refrigerantCode)
                ? (Result<ProductRefrigerant[]>)new CompressorRefrigerantCombinationInvalidError()
                : new InvalidRefrigerantError();

        // AUTO keeps every row. A specific mode keeps only rows whose stored mode equals the
        // requested mode after it is resolved for the product's series.
        var filtered = requestedMode == OperatingMode.AUTO
            ? productRefrigerants
            : productRefrigerants.Where(pr => MatchesRequestedOperatingMode(pr, requestedMode)).ToArray();

        // When nothing matches, the error depends on whether the module allows the requested mode
        // at all: if it does, the compressor lacks that mode, otherwise the module does.
        if (filtered.Length == 0)
            return _operatingModeService.GetValidOperatingModesForModule().Contains(requestedMode)
                ? (Result<ProductRefrigerant[]>)new OperatingModeInvalidForCompressorError()
                : (Result<ProductRefrigerant[]>)new OperatingModeInvalidForModuleError();

        return filtered;
    }

    private async Task<Result<(ProductRefrigerant, SystemConditionsOperatingMode)>> ValidateTypeSpecCandidate(ProductRefrigerant[] candidates, TApiInput apiInput)
    {
        // All candidates are checked together, so a single failure here rejects the whole request.
        var inputValidation = await _inputCheckService.ValidateInputs(candidates, apiInput);
        if (inputValidation.IsFailure) return inputValidation.Error;

        var (systemConditions, productOperatingModes) = await GetProductRefrigerantsWithValidation(candidates, apiInput);

        // Only the first product/mode pair is considered, and its failure is returned as the
        // single result, even when later candidates might have succeeded. An empty result list
        // is reported as a mode the module does not allow.
        if (productOperatingModes.Count == 0)
            return new OperatingModeInvalidForModuleError();

        if (productOperatingModes[0].Result.IsFailure)
            return productOperatingModes[0].Result.Error;

        var productRefrigerant = productOperatingModes[0].ProductRefrigerant;
        // The pair carries the product's stored OperatingMode, not the requested one, so under
        // AUTO it reflects the first candidate returned by the mode service.
        var conditionsAndMode = new SystemConditionsOperatingMode(systemConditions, productRefrigerant.OperatingMode);
        return (productRefrigerant, conditionsAndMode);
    }

    /// <summary>
    /// Unlike the type path, rejections of single candidates do not stop the run; only a failure to
    /// find any candidates returns early.
    /// </summary>
    private async Task<IEnumerable<Result<IOperator>>> GenerateCapacitySpecificationOperators(TApiInput apiInput)
    {
        var candidatesResult = await FindCapacitySpecCandidates(apiInput);
        if (candidatesResult.IsFailure) return [candidatesResult.Error];

        var (systemConditions, candidates, modeFailures) = await ValidateAndFilterCapacitySpecCandidates(candidatesResult.Value, apiInput);
        var (operators, validationFailures) = await BuildCapacitySpecOperators(candidates, systemConditions, apiInput);

        // Result order is successful operators, then compiled-input failures, then mode and input
        // failures. For example, two built operators, one compiled failure and one mode failure
        // give a four-element list in that order.
        return [.. operators, .. validationFailures, .. modeFailures];
    }

    private async Task<Result<ProductRefrigerant[]>> FindCapacitySpecCandidates(TApiInput apiInput)
    {
        var compressorData         = apiInput.CompressorData;
        var frequencyInverter      = apiInput.FrequencyInverterConfig;
        var module                 = apiInput.SystemConfig.Module;
        var refrigerantCode        = apiInput.RefrigerantData.Code;

        // Candidates must match the series, the inverter type and pass the BNP_Standard check. The
        // motor frequency for that check comes from the grid frequency and the motor's IsUL flag.
        var productRefrigerants = (await _productsRepository.GetProductRefrigerantsForCapacitySpec(module, refrigerantCode, compressorData.Series))
            .Where(pr => MatchFrequencyInverterType(frequencyInverter, pr.Product.FIType))
            .Where(pr => IsBnpStandardValid(pr.Product.ProductName, MotorHelper.GetMotorFrequency(apiInput.ElectricGrid.Frequency, compressorData.Motor.IsUL),
                apiInput.RefrigerantData))
            .ToArray();

        // An empty list becomes "no compressor found" when the module supports the refrigerant,
        // otherwise an invalid-refrigerant error.
        if (productRefrigerants.Length == 0)
            return await _productsRepository.ModuleSupportsRefrigerant(module, refrigerantCode)
                ? (Result<ProductRefrigerant[]>)new CapacitySpecNoCompressorFoundError()
                : new InvalidRefrigerantError();

        return productRefrigerants;
    }

    /// <summary>
    /// Splits candidates into accepted ones and a list of errors. The errors come from mode
    /// validation first and input validation after.
    /// </summary>
    private async Task<(ISystemConditions SystemConditions, List<ProductRefrigerant> Candidates, List<Exception> ModeFailures)> ValidateAndFilterCapacitySpecCandidates(ProductRefrigerant[] candidates, TApiInput apiInput)
    {
        var (systemConditions, productOperatingModes) = await GetProductRefrigerantsWithValidation(candidates, apiInput);

        // Mode failures are kept as errors rather than dropped, so the caller can report why each
        // rejected candidate failed.
        var modeFailures = productOperatingModes.Where(pm => pm.Result.IsFailure).Select(pm => pm.Result.Error).ToList();

        var productRefrigerants = productOperatingModes.Where(pm => pm.Result.IsSuccess).Select(pm => pm.ProductRefrigerant).ToList();
        // Reduces the mode-valid candidates to at most one per base product name, chosen by motor
        // version against the operating points.
        productRefrigerants = await FilterProductRefrigerantsByMotorVersion(productRefrigerants, apiInput);

        var validatedResults = new List<Result<ProductRefrigerant>>();
        // Each candidate is checked on its own, unlike the type path, so one failing product does
        // not reject the others.
        foreach (var pr in productRefrigerants)
        {
            var validation = await _inputCheckService.ValidateInputs([pr], apiInput);
            validatedResults.Add(validation.IsFailure
                ? (Result<ProductRefrigerant>)validation.Error
                : Result.Success(pr));
        }

        // Input-check failures are appended after the mode failures in the same list, which places
        // them last in the final result.
        modeFailures.AddRange(validatedResults.Where(r => r.IsFailure).Select(r => r.Error));
        var validatedPrs = validatedResults.Where(r => r.IsSuccess).Select(r => r.Value).ToList();

        return (systemConditions, validatedPrs, modeFailures);
    }

    private async Task<(List<Result<IOperator>> Operators, List<Result<IOperator>> ValidationFailures)> BuildCapacitySpecOperators(List<ProductRefrigerant> candidates, ISystemConditions systemConditions, TApiInput apiInput)
    {
        var operators    = new List<Result<IOperator>>();
        var valFailures  = new List<Result<IOperator>>();

        foreach (var pr in candidates)
        {
            // Every candidate shares the same system conditions but is paired with its own stored
            // operating mode.
            var condAndMode  = new SystemConditionsOperatingMode(systemConditions, pr.OperatingMode);
            var systemInput  = _systemFactory.MapSystemInputs(apiInput, [condAndMode]).ToArray();
            var validation   = await _inputCheckService.ValidateCompiledInputs(systemInput, apiInput.OperatingConditions, pr);

            if (validation.IsFailure)
            {
                valFailures.Add(Result.Failure<IOperator>(validation.Error));
                continue;
            }

            // Only NotImplementedException is caught, and it is reported as the mode being invalid
            // for this compressor; any other exception from building the operator propagates to
            // the caller.
            try
            {
                operators.Add(Result.Success<IOperator>(BuildOperator(apiInput, pr, [condAndMode], systemInput)));
            }
            catch (NotImplementedException)
            {
                valFailures.Add(Result.Failure<IOperator>(new OperatingModeInvalidForCompressorError()));
            }
        }

        return (operators, valFailures);
    }

    /// <summary>
    /// Any BNP_Standard result other than zero rejects the product for this frequency and
    /// refrigerant.
    /// </summary>
    private static bool IsBnpStandardValid(string productType, int motorFrequency, RefrigerantData refrigerant)
    {
        var result = BNP_Integration.BNP_Standard(new BNP_Standard_Input()
        {
            i_Freq = motorFrequency,
            i_Typ = productType
        }, refrigerant);

        return result.result == 0;
    }

    /// <summary>
    /// A request for WITHOUT also accepts products of type EXTERNAL. Any other requested type needs
    /// an exact match, so a request for EXTERNAL does not accept WITHOUT products.
    /// </summary>
    private static bool MatchFrequencyInverterType(FrequencyInverterConfig frequencyInverter, FrequencyInverterType fiType)
    {
        return frequencyInverter.Type switch
        {
            FrequencyInverterType.WITHOUT => fiType is FrequencyInverterType.WITHOUT or FrequencyInverterType.EXTERNAL,
            _ => fiType == frequencyInverter.Type
        };
    }

    /// <summary>
    /// Determines whether a product refrigerant's stored operating mode matches the user-requested mode,
    /// resolved for the product's series.
    /// </summary>
    private static bool MatchesRequestedOperatingMode(ProductRefrigerant pr, OperatingMode requestedMode) =>
        pr.OperatingMode == requestedMode.ResolveStoredOperatingMode(pr.Product.Series);

    /// <summary>
    /// Computes norm operating conditions for the unit system and requested mode, then yields one
    /// set of system conditions per operating point through a processor built for those norm
    /// conditions.
    /// </summary>
    private IEnumerable<ISystemConditions> GetNormSystemConditionsPerOP(TApiInput apiInput)
    {
        var normOp = _normConditionsProvider.GetNormOperatingConditions(
            apiInput.OperatingConditions,
            apiInput.Settings.UnitSystem,
            apiInput.SystemConfig.OperatingMode);

        var processor = _processorFactory.Create(normOp, apiInput.SystemConfig.OperatingMode);
        // Select is deferred, so the processor runs again on each enumeration of the returned
        // sequence.
        return apiInput.OperatingPoints.Select(op => processor.GetSystemConditions(op, normOp));
    }

    private async Task<(ISystemConditions SystemConditions, List<(ProductRefrigerant ProductRefrigerant, Result Result)> ProductOperatingModes)> GetProductRefrigerantsWithValidation(ProductRefrigerant[] productRefrigerants, TApiInput apiInput)
    {
        // Modes to validate: specific mode → just that one; Default → all modes valid for this module
        var operatingModesToCheck = apiInput.SystemConfig.OperatingMode == OperatingMode.AUTO
            ? _operatingModeService.GetValidOperatingModesForModule()
            : [apiInput.SystemConfig.OperatingMode];

        // Keeps rows whose stored mode matches any mode being checked, then orders them
        // TRANSCRITICAL, BOOSTER, STANDARD, then the rest. OrderBy is stable, so equal ranks keep
        // repository order.
        var sortedProductRefrigerants = productRefrigerants
            .Where(pr => operatingModesToCheck.Any(mode => MatchesRequestedOperatingMode(pr, mode)))
            .OrderBy(pr => pr.OperatingMode switch
            {
                OperatingMode.TRANSCRITICAL => 0,
                OperatingMode.BOOSTER => 1,
                OperatingMode.STANDARD     => 2,
                _                             => 3
            })
            .ToArray();

        // Only the first operating point and the request's own operating conditions are used here,
        // so OperatingPoints must hold at least one entry, since First() throws on an empty
        // sequence.
        var systemConditions = _processorFactory.Create(apiInput.OperatingConditions, apiInput.SystemConfig.OperatingMode)
            .GetSystemConditions(apiInput.OperatingPoints.First(), apiInput.OperatingConditions);

        // The mode service receives the evaporating/condensing pair as an OperatingPoint together
        // with high pressure and condenser outlet temperature from the same conditions.
        var operatingPoint = new OperatingPoint(systemConditions.EvaporatingTemperature, systemConditions.CondensingTemperature);
        var result = await _operatingModeService.FindValidOperatingModePerProduct(
            sortedProductRefrigerants,
            operatingPoint,
            apiInput.Settings,
            apiInput.OperatingConditions.ReferenceTemperature,
            systemConditions.HighPressure,
            systemConditions.CondenserOutlet.Temperature,
            apiInput.CompressorData.CapacityRegulation);

        return (systemConditions, result.ToList());
    }

    /// <summary>
    /// Groups candidates by base name, which is the text before the first '-', and emits groups in
    /// order of their first appearance. For example, "K5-1" and "K5-2" share the base name "K5".
    /// </summary>
    private async Task<List<ProductRefrigerant>> FilterProductRefrigerantsByMotorVersion(IList<ProductRefrigerant> productRefrigerants, TApiInput apiInput)
    {
        List<ProductRefrigerant> filteredProductRefrigerants = [];

        foreach (var productRefrigerant in productRefrigerants)
        {
            var baseName = productRefrigerant.Product.ProductName.Split("-")[0];
            // A base name already present in the output has been handled, so later variants of
            // that name are skipped.
            var exists = filteredProductRefrigerants.Any(t => t.Product.ProductName.Split('-')[0] == baseName);

            if (!exists)
            {
                var similarProducts = productRefrigerants
                    .Where(t => t.Product.ProductName.Split('-')[0] == baseName)
                    .ToArray();

                // A lone variant is kept without any limits check.
                if (similarProducts.Length == 1)
                {
                    filteredProductRefrigerants.AddRange(similarProducts);
                }
                else
                {
                    // Several variants compete, and the highest motor version whose limits cover
                    // every operating point is kept.
                    var productRefrigerantMotorVersion =
                        await GetBestProductRefrigerantByMotorVersionForOperatingPoints(similarProducts,
                            apiInput.CompressorData.CapacityRegulation, apiInput.Settings.UserMode,
                            apiInput.OperatingPoints);

                    // When no variant fits, the whole base-name group is left out of the result.
                    if (productRefrigerantMotorVersion != null)
                        filteredProductRefrigerants.Add(productRefrigerantMotorVersion);
                }
            }
        }

        return filteredProductRefrigerants;
    }

    /// <summary>
    /// Finds the best compressor selection by testing operating points against each compressor's valid range.
    /// Compressors are sorted by motor version (highest first),
    /// and the first one that meets all operating point requirements is selected.
    /// </summary>
    private async Task<ProductRefrigerant> GetBestProductRefrigerantByMotorVersionForOperatingPoints(ProductRefrigerant[] productRefrigerants, int capacityRegulation, UserMode userMode, IList<OperatingPoint> operatingPoints)
    {
        // Compressors with the same base name share identical limits objects

        var firstPR = productRefrigerants[0];
        // Limits are fetched only for the first variant, using its operating mode, and a null
        // result rejects every variant at once.
        var limits = await _limitsService.GetLimitRegions([firstPR], userMode, firstPR.OperatingMode, capacityRegulation);
        if (limits == null) return null;

        // Versions are tried from highest to lowest, and the first one whose limit region for this
        // capacity regulation covers all points wins. For example, with versions 3, 2 and 1, if 3
        // fails and 2 fits, version 2 is returned.
        foreach (var productRefrigerant in productRefrigerants.OrderByDescending(pr => pr.Product.MotorVersion))
        {
            var selectedLimitRegion = _operatingModeService.GetLimitRegionsForSelectedCrAndMotorVersion(
                limits, capacityRegulation, productRefrigerant.Product.MotorVersion);

            if (_operatingModeService.AreAllOperatingPointsInsideAnyLimitRegion(operatingPoints, selectedLimitRegion))
                return productRefrigerant;
        }

        return null; // No compressor handles these operating points
    }
}
