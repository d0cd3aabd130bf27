/*
 * Turns an API request into compressor-system operators, choosing between two paths by calculation
 * mode. The type-specification path loads the named products and validates them. It finds an
 * operating mode for the first operating point and builds one operator from the first product. The
 * capacity-specification path queries candidate products by module, refrigerant, series and
 * capacity support, then filters them by inverter type and a motor standard check. It pairs them
 * with modes, keeps one motor version per base name, validates them, and builds operators
 * concurrently. Most failures come back as error Results next to the successes, not as exceptions.
 */
using Tordalio.FluidData;
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.DbContexts;
using Tordalio.Selection.Platform.Inputs;
using Tordalio.Selection.Platform.InputsProcessors;
using Tordalio.Selection.Platform.LegacyCode.LegacyIntegration;
using Tordalio.Selection.Platform.Operator;
using Tordalio.Selection.Platform.Repositories;
using Tordalio.Selection.Platform.Results;
using Tordalio.Selection.Platform.Services;
using Tordalio.Selection.Platform.SystemFactories;
using Tordalio.Selection.Platform.Utils;
using Domain;
using Domain.Exceptions;
using Domain.Limits;
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Domain.Records;
using Domain.Utils;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

namespace Tordalio.Selection.Platform.OperatorGenerator;

/// <summary>
/// Generates operators for any APIinput subtype T, using services that are injected once and shared
/// by every call.
/// </summary>
public class DefaultOperatorGenerator<T> : IOperatorGenerator<T> where T : APIinput
{
    private readonly IFluidData _fluidData;
    private readonly IDbContext _dbContext;
    private readonly ILimitsService _limitsService;
    private readonly IProductsRepository _productsRepository;
    private readonly IOperatingModeService _operatingModeService;
    private readonly IOperatingConditionsProcessor _operatingConditionsProcessor;
    private readonly IInputCheckService _inputCheckService;
    private readonly ISystemFactory<T> _systemFactory;

    /// <summary>
    /// Apart from fluid data and the DB context, each dependency comes from the keyed registration
    /// named in its attribute, so those exact keys must be registered for T.
    /// </summary>
    public DefaultOperatorGenerator(IFluidData fluidData, IDbContext dbContext,
        [FromKeyedServices("DefaultLimitsService")]
        ILimitsService limitsService,
        [FromKeyedServices("DefaultProductsRepository")]
        IProductsRepository productsRepository, [FromKeyedServices("DefaultOperatingModeService")]
        IOperatingModeService operatingModeService,
        [FromKeyedServices("DefaultOperatingConditionsProcessor")]
        IOperatingConditionsProcessor operatingConditionsProcessor,
        [FromKeyedServices("DefaultInputCheckService")]
        IInputCheckService inputCheckService,
        [FromKeyedServices("DefaultSystemFactory")]
        ISystemFactory<T> systemFactory)
    {
        _fluidData = fluidData;
        _dbContext = dbContext;
        _limitsService = limitsService;
        _productsRepository = productsRepository;
        _operatingModeService = operatingModeService;
        _operatingConditionsProcessor = operatingConditionsProcessor;
        _inputCheckService = inputCheckService;
        _systemFactory = systemFactory;
    }

    /// <summary>
    /// Only the two listed modes are handled; any other mode throws NotSupportedException instead
    /// of returning a failed Result.
    /// </summary>
    public async Task<IEnumerable<Result<IOperator>>> GenerateOperators(T apiInput)
    {
        return apiInput.CalculationConfig.CalculationMode switch
        {
            CalculationMode.typeSpecificationCalculation =>
                await GenerateTypeSpecificationOperators(apiInput),
            CalculationMode.capacitySpecificationCalculation =>
                await GenerateCapacitySpecificationOperators(apiInput),
            _ => throw new NotSupportedException(
                $"Calculation mode {apiInput.CalculationConfig.CalculationMode} is not supported.")
        };
    }

    private async Task<IEnumerable<Result<IOperator>>> GenerateTypeSpecificationOperators(T apiInput)
    {
        // Products are matched by exact name, so a requested name with no database row just drops
        // out, and a name repeated in the input does not duplicate the product.
        var productNames = apiInput.Products.Select(p => p.ProductName).ToList();

        var products = await _dbContext.Products
            .Where(p => productNames.Contains(p.ProductName))
            .ToArrayAsync();

        // A failed input check ends the call with a one-element sequence holding only that error.
        var inputCheckResult = await _inputCheckService.ValidateInputs(products, apiInput);
        if (inputCheckResult.IsFailure)
        {
            return new[] { (Result<IOperator>)inputCheckResult.Error };
        }

        // The system conditions are derived from the first operating point only, even when several
        // operating points are given.
        var productsWithModesResult = await GetProductsWithModes(products, apiInput);

        var systemConditions = productsWithModesResult.Item1;

        var productsWithModes = productsWithModesResult.Item2;

        // Normalised conditions are computed for every operating point in the unit system from the
        // settings, and are passed on to the operator.
        var normSystemConditionsPerOP = apiInput.OperatingPoints
            .Select(op => _operatingConditionsProcessor.GetNormSystemConditions(apiInput.OperatingConditions, op,
                apiInput.Settings.UnitSystem)).ToList();

        // Only the first product/mode pair is examined, and First throws if the mode service
        // returns no pairs.
        if (productsWithModes.First().Item2.IsFailure)
        {
            return new[] { (Result<IOperator>)productsWithModes.First().Item2.Error };
        }

        var operatingMode = productsWithModes.First().Item2.Value;

        var conditionsAndMode = new SystemConditionsOperatingMode(systemConditions, operatingMode);

        // A one-element array is passed, so exactly one compiled input is produced.
        var compressorSystemInput = CompileInputs(apiInput, [conditionsAndMode]);

        var compiledInputCheckResult = await _inputCheckService.ValidateCompiledInputs(
            compressorSystemInput, apiInput.OperatingConditions, products.First());

        if (compiledInputCheckResult.IsFailure)
        {
            return new[] { (Result<IOperator>)compiledInputCheckResult.Error };
        }

        // The system is built for the first loaded product, the same one the compiled inputs were
        // validated against.
        var compressorSystemOperator = _systemFactory.GetSystem(apiInput, products.First(), _fluidData)
            .ToDefaultOperator(apiInput, [conditionsAndMode], compressorSystemInput,
                normSystemConditionsPerOP,
                _fluidData, _dbContext, _limitsService,
                _productsRepository);

        return new[] { (Result<IOperator>)compressorSystemOperator };
    }

    /// <summary>
    /// Builds one CompressorSystemInput per conditions/mode pair, all sharing the request's
    /// refrigerant, grid, compressor, inverter and settings. The with-expression gives each input
    /// its own copy of SystemConfig with the pair's mode, so apiInput.SystemConfig is left
    /// unchanged. Select is deferred, so each enumeration of the result builds fresh objects.
    /// </summary>
    private static IEnumerable<CompressorSystemInput> CompileInputs(T apiInput,
        SystemConditionsOperatingMode[] conditionsAndModes)
    {
        return conditionsAndModes.Select(cm => new CompressorSystemInput
        {
            Refrigerant = apiInput.Refrigerant,
            ElectricGrid = apiInput.ElectricGrid,
            CompressorData = apiInput.CompressorData,
            FrequencyInverter = apiInput.FrequencyInverterConfig,
            Settings = apiInput.Settings,
            SystemConditions = cm.Conditions,
            SystemConfig = apiInput.SystemConfig with
            {
                OperatingMode = cm.Mode
            }
        });
    }

    /// <summary>
    /// The product name is passed as the type to the BNP standard routine, and only a result code
    /// of 0 counts as valid.
    /// </summary>
    private static bool IsBnpStandardValid(string productType, int motorFrequency)
    {
        var motorEvaluation = new BNP_Standard_Input
        {
            i_Freq = motorFrequency,
            i_Typ = productType
        };

        var bnpStandardResult = BNP_Integration.BNP_Standard(motorEvaluation);
        return bnpStandardResult.result == 0;
    }

    /// <summary>
    /// When the configured inverter type is none, a product passes if its FIType is either of the
    /// two distinct members none or None. Otherwise an exact type match is required: a config of
    /// none accepts a None product, but a config of any other type rejects it.
    /// </summary>
    private static bool MatchFrequencyInverterType(FrequencyInverterConfig frequencyInverter, FrequencyInverterType fiType)
    {
        return frequencyInverter.Type == FrequencyInverterType.none
            ? fiType == FrequencyInverterType.none || fiType == FrequencyInverterType.None
            : fiType == frequencyInverter.Type;
    }

    /// <summary>
    /// Returns the conditions of the first operating point together with the mode service's
    /// per-product outcome. A requested mode of none means every mode the service reports as valid
    /// for the module is tried. Any other requested mode is the only candidate.
    /// </summary>
    private async Task<(SystemConditions, List<(Product, Result<OperatingMode>)>)> GetProductsWithModes(
        Product[] products, T apiInput)
    {
        var operatingModes = apiInput.SystemConfig.OperatingMode == OperatingMode.none
            ? _operatingModeService.GetValidOperatingModesForModule()
            : [apiInput.SystemConfig.OperatingMode];

        var systemConditions = _operatingConditionsProcessor.GetSystemConditions(apiInput.OperatingPoints.First(),
            apiInput.OperatingConditions);

        // The mode lookup takes only the evaporating and condensing temperatures of those
        // conditions as its operating point.
        var operatingPoint =
            new OperatingPoint(systemConditions.EvaporatingTemperature, systemConditions.CondensingTemperature);

        var productsWithModes = await _operatingModeService.FindValidOperatingModePerProduct(products,
            operatingPoint, operatingModes, apiInput.Settings, apiInput.OperatingConditions.ReferenceTemperature,
            systemConditions.HighPressure, systemConditions.CondenserOutlet.Temperature,
            apiInput.CompressorData.CapacityRegulation);

        return (systemConditions, productsWithModes.ToList());
    }

    /// <summary>
    /// Keeps one entry per base name, the text before the first '-'. For example, "X-1" and "X-2"
    /// form one group while "Y-1" is a group of its own. A base name already present in the output
    /// is skipped. If a group yields no selection, each later member of that group runs the
    /// selection again with the same result.
    /// </summary>
    private async Task<List<(Product, OperatingMode)>> FilterProductsByMotorVersion(
        IList<(Product, OperatingMode)> productsWithModes,
        T apiInput)
    {
        var filteredProducts = new List<(Product, OperatingMode)>();

        foreach (var op in productsWithModes)
        {
            var baseName = op.Item1.ProductName.Split("-").First();

            if (filteredProducts.Any(t => t.Item1.ProductName.Split('-').First() == baseName))
            {
                continue;
            }

            var sameModelVersionAlternatives = productsWithModes
                .Where(t => t.Item1.ProductName.Split('-').First() == baseName).ToArray();

            // A lone alternative is kept as is, without any limit-region check.
            if (sameModelVersionAlternatives.Length == 1)
            {
                filteredProducts.AddRange(sameModelVersionAlternatives);
            }
            else
            {
                // With several motor versions of one model, the choice depends on whether all
                // operating points lie inside a motor's limit region.
                var selectedProduct = await GetBestProductByMotorVersionForOperatingPoints(
                    sameModelVersionAlternatives, apiInput.Refrigerant.Code, apiInput.CompressorData.CapacityRegulation,
                    apiInput.Settings.UserMode, apiInput.OperatingPoints);

                if (selectedProduct != null)
                {
                    filteredProducts.Add(selectedProduct.Value);
                }
            }
        }

        return filteredProducts;
    }

    /// <summary>
    /// Limit regions are fetched once, using the first pair's product and mode, and reused for
    /// every alternative; a null result means nothing is selected.
    /// </summary>
    private async Task<(Product, OperatingMode)?> GetBestProductByMotorVersionForOperatingPoints(
        (Product, OperatingMode)[] productsWithModes,
        string refrigerantCode,
        int capacityRegulation,
        UserMode userMode,
        IList<OperatingPoint> operatingPoints)
    {
        var productWithMode = productsWithModes.First();
        var product = productWithMode.Item1;
        var mode = productWithMode.Item2;

        var productLimits = await _limitsService.GetLimitRegions([product], capacityRegulation, refrigerantCode,
            userMode, mode);

        if (productLimits == null)
        {
            return null;
        }

        // Alternatives are tried from the highest MotorVersion down, and the first one whose motor
        // region contains all operating points wins. For example, with versions 3, 2 and 1: if 3
        // has no region and 2 contains every point, version 2 is returned and version 1 is never
        // checked.
        foreach (var productWithOperatingMode in productsWithModes.OrderByDescending(t => t.Item1.MotorVersion))
        {
            var productAlternative = productWithOperatingMode.Item1;
            var operatingMode = productWithOperatingMode.Item2;

            var motorRegion = _operatingModeService.GetLimitRegionForSelectedMotor(productAlternative, productLimits);

            if (motorRegion == null)
            {
                continue;
            }

            // Operating points are converted from Kelvin to Celsius before positioning. The query
            // is deferred, so All stops at the first point that is not inside.
            var results = operatingPoints.Select(operatingPoint => new
            {
                convertedOperatingPoint = operatingPoint,
                operatingPointInCelsius = operatingPoint.Convert(UnitConverter.KelvinToCelsius)
            }).Select(c => new
            {
                c,
                result = Limits.GetOPPositionRegardingLimitRegions((Point)c.operatingPointInCelsius, motorRegion)
            }).Select(c => c.result);

            if (results.All(result => result.OperatingPointLimitPosition == OperatingPointLimitPosition.inside))
            {
                return (productAlternative, operatingMode);
            }
        }

        return null;
    }

    private async Task<IEnumerable<Result<IOperator>>> GenerateCapacitySpecificationOperators(T apiInput)
    {
        var compressorData = apiInput.CompressorData;
        var frequencyInverter = apiInput.FrequencyInverterConfig;
        var module = apiInput.SystemConfig.Module;
        var refrigerantCode = apiInput.Refrigerant.Code;

        // Candidates must match the module, offer the request's refrigerant, support capacity
        // calculation and belong to the requested series.
        var products = await _dbContext.Products
            .Where(p => p.Module == module && p.ProductRefrigerants.Any(r => r.Refrigerant.Code.Equals(refrigerantCode))
                        && p.SupportCapacityCalc && p.Series.Equals(compressorData.Series))
            .ToListAsync();

        var filteredProducts = products.Where(p => MatchFrequencyInverterType(frequencyInverter, p.FIType))
            .ToArray();

        // The motor frequency comes from the grid frequency and the UL flag of the motor, and this
        // filter runs in memory per product.
        filteredProducts = filteredProducts
            .Where(p => IsBnpStandardValid(p.ProductName, MotorHelper.GetMotorFrequency(apiInput.ElectricGrid.Frequency, compressorData.Motor.IsUL)))
            .ToArray();

        // When nothing survives, the error depends on whether any product of the module supports
        // the refrigerant at all. If one does, the result is "no compressor found"; if none does,
        // the refrigerant is reported as invalid.
        if (filteredProducts.Length == 0)
        {
            var capacityCalcWithoutCapClassError = await _dbContext.Products
                .Where(p => p.Module == module)
                .AnyAsync(p => p.ProductRefrigerants.Any(r => r.Refrigerant.Code.Equals(refrigerantCode)));

            if (capacityCalcWithoutCapClassError)
            {
                return new[] { (Result<IOperator>)new CapacitySpecNoCompressorFoundError() };
            }

            return new[] { (Result<IOperator>)new InvalidRefrigerantError() };
        }

        var productsWithModesResult = await GetProductsWithModes(filteredProducts, apiInput);

        var systemConditions = productsWithModesResult.Item1;

        var productsWithModes = productsWithModesResult.Item2;

        // These mode failures are collected lazily and enumerated when they are appended at the
        // end.
        var unSuccessfulResults = productsWithModes.Where(pm => pm.Item2.IsFailure).Select(pm =>
            (Result<IOperator>)pm.Item2.Error);

        // Only pairs with a found mode go on to the motor-version filter.
        var filteredProductWithModes = await FilterProductsByMotorVersion(
            productsWithModes.Where(pm => pm.Item2.IsSuccess).Select(r => (r.Item1, r.Item2.Value)).ToList(),
            apiInput);

        // Each remaining product is validated on its own, and all checks run concurrently; a null
        // check result does not match the failure pattern, so that product is treated as valid.
        var productsWithModesValidationTask = filteredProductWithModes.Select(async pm =>
        {
            var inputCheckResult = await _inputCheckService.ValidateInputs([pm.Item1], apiInput);
            if (inputCheckResult is { IsFailure: true })
            {
                return (Result<(Product, OperatingMode)>)inputCheckResult.Error;
            }

            return Result.Success(pm);
        });

        var productsWithModesResults = await Task.WhenAll(productsWithModesValidationTask);

        var normSystemConditionsPerOP = apiInput.OperatingPoints
            .Select(op => _operatingConditionsProcessor.GetNormSystemConditions(
                apiInput.OperatingConditions, op, apiInput.Settings.UnitSystem)).ToList();

        // Every validated pair gets its own compiled input, built from the shared first-point
        // conditions plus its mode, and operators are built concurrently.
        var tasks = productsWithModesResults
            .Where(r => r.IsSuccess)
            .Select(async pm =>
            {
                var conditionsAndMode = new SystemConditionsOperatingMode(systemConditions, pm.Value.Item2);

                var compressorSystemInput = CompileInputs(apiInput, [conditionsAndMode]);

                var inputCheckResult = await _inputCheckService.ValidateCompiledInputs(
                    compressorSystemInput, apiInput.OperatingConditions, pm.Value.Item1);

                if (inputCheckResult.IsFailure)
                {
                    return Result.Failure<CompressorSystemOperator>(inputCheckResult.Error);
                }
                
                return _systemFactory.GetSystem(apiInput, pm.Value.Item1, _fluidData).ToDefaultOperator(apiInput,
                        [conditionsAndMode], compressorSystemInput,
                        normSystemConditionsPerOP, _fluidData,
                        _dbContext, _limitsService, _productsRepository);
            });

        var compressorSystemOperatorResults = await Task.WhenAll(tasks);

        // Results that failed compiled-input validation are not carried into the returned list;
        // only successful operators remain.
        var enums = compressorSystemOperatorResults.ToList()
            .Where(o => o.IsSuccess)
            .Select(o => o.Value).ToList();

        // The output order is built operators first, then per-product input-check errors, then
        // mode-lookup errors.
        List<Result<IOperator>> operators = new();

        foreach (var o in enums)
        {
            operators.Add(o);
        }

        operators.AddRange(productsWithModesResults.Where(r => r.IsFailure).Select(r => (Result<IOperator>)r.Error));

        operators.AddRange(unSuccessfulResults);

        return operators;
    }
}
