using Tordalio.FluidData;
using Tordalio.Selection.Platform.Compressor;
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.DbContexts;
using Tordalio.Selection.Platform.Exceptions;
using Tordalio.Selection.Platform.Inputs;
using Tordalio.Selection.Platform.InputsProcessors;
using Tordalio.Selection.Platform.LegacyCode.LegacyIntegration;
using Tordalio.Selection.Platform.Operator;
using Tordalio.Selection.Platform.Repositories;
using Tordalio.Selection.Platform.Results;
using Tordalio.Selection.Platform.Services;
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

namespace Tordalio.Selection.Platform.OperatorGenerator
{
    /// <summary>
    /// Generates compressor system operators for capacity and type specification calculations.
    /// </summary>
    public class DefaultOperatorGenerator : IOperatorGenerator
    {
        #region Fields
        private readonly IFluidData _fluidData;
        private readonly IDbContext _dbContext;
        private readonly ILimitsRepository _limitsRepository;
        private readonly IProductsRepository _productsRepository;
        private readonly IOperatingModeService _operatingModeService;
        private readonly IOperatingConditionsProcessor _operatingConditionsProcessor;
        private readonly IInputCheckService _inputCheckService;
        #endregion


        #region Constructors
        /// <summary>
        /// Limits, products, operating-mode, conditions and input-check services are resolved by
        /// key, so the registered key decides which implementation this generator uses.
        /// </summary>
        public DefaultOperatorGenerator(
            IFluidData fluidData,
            IDbContext dbContext,
            [FromKeyedServices(KeyedServicesMethods.SelectLimitsRepository)] ILimitsRepository limitsRepository,
            [FromKeyedServices(KeyedServicesMethods.SelectProductsRepository)] IProductsRepository productsRepository,
            [FromKeyedServices(KeyedServicesMethods.SelectOperatingModeService)] IOperatingModeService operatingModeService,
            [FromKeyedServices(KeyedServicesMethods.SelectOperatingConditionsProcessor)] IOperatingConditionsProcessor operatingConditionsProcessor,
            [FromKeyedServices(KeyedServicesMethods.SelectInputCheckService)] IInputCheckService inputCheckService)
        {

            _fluidData = fluidData;
            _dbContext = dbContext;
            _limitsRepository = limitsRepository;
            _productsRepository = productsRepository;
            _operatingModeService = operatingModeService;
            _operatingConditionsProcessor = operatingConditionsProcessor;
            _inputCheckService = inputCheckService;
        }
        #endregion


        #region Public methods

        /// <inheritdoc/>
        public async Task<IEnumerable<Result<IOperator>>> GenerateOperators(APIinput apiInput)
        {
            // Only capacity and type specification are handled; any other mode throws instead of
            // returning an error result, so callers must expect an exception as well as failed
            // results.
            switch (apiInput.CalculationConfig.CalculationMode)
            {
                case CalculationMode.CapacitySpecification:
                    return await GenerateCapacitySpecificationOperators(apiInput, _inputCheckService);
                case CalculationMode.TypeSpecification:
                    return await GenerateTypeSpecificationOperators(apiInput, _inputCheckService);
                default:
                    throw new NotSupportedException($"Calculation mode {apiInput.CalculationConfig.CalculationMode} is not supported.");

            }

        }

        #endregion

        #region Private methods

        /// <summary>
        /// Type specification works on the products the user named. One product yields a single
        /// compressor operator; more than one is combined into a parallel compound compressor, and
        /// every product in the set shares the same operating mode.
        /// </summary>
        private async Task<IEnumerable<Result<IOperator>>> GenerateTypeSpecificationOperators(
    APIinput apiInput,
    IInputCheckService inputCheckService)
        {
            var productNames = apiInput.Products.Select(p => p.ProductName).ToList();
            var module = apiInput.SystemConfig.Module;

            // Names that match no stored product are dropped silently, so the product array can be
            // shorter than the input list; validation receives this reduced array.
            var products = await _dbContext.Products
                .Where(p => productNames.Contains(p.ProductName))
                .ToArrayAsync();

            var validationResult = await inputCheckService.ValidateInputs(products, apiInput);

            // Validation covers all products together, so a single failure stops the whole request
            // with one error and no operators.
            if (validationResult.IsFailure)
                return [(Exception)validationResult.Error];

            var (systemConditions, productsWithModes) = await GetProductsWithModes(products, apiInput);

            // This is a deferred query, so norm conditions are computed again each time the
            // operator enumerates it.
            var normSystemConditionsPerOP = apiInput.OperatingPoints
                .Select(op => _operatingConditionsProcessor
                    .GetNormSystemConditions(apiInput.OperatingConditions, op, apiInput.Settings.UnitSystem));

            // Only the first product's mode result is checked. Its mode is then applied to every
            // product, including the parallel case.
            if (productsWithModes.First().Item2.IsFailure)
                return [productsWithModes.First().Item2.Error];

            var compressors = products
                .Select(product => CreateCompressorByModule(product, module))
                .ToArray();

            var operatingMode = productsWithModes.First().Item2.Value;

            // The count comes from the input list, not from the products found, so duplicate or
            // unknown names can still lead to the compound path.
            if (apiInput.Products.Count > 1)
            {
                ICompressor<CompressorSystemInput> parallelCompoundCompressor = new ParallelCompoundCompressor(compressors, products);
                CompressorSystemOperator compressorSystemOperator = parallelCompoundCompressor.ToOperator(apiInput, [new(systemConditions,operatingMode)], normSystemConditionsPerOP, _fluidData, _dbContext, _limitsRepository, _productsRepository, inputCheckService);

                return [compressorSystemOperator];
            }

            var compressor = compressors.First();
            var result = compressor.ToOperator(apiInput, [new(systemConditions, operatingMode)], normSystemConditionsPerOP, _fluidData, _dbContext, _limitsRepository, _productsRepository, inputCheckService);
            return [result];
        }

        private async Task<IEnumerable<Result<IOperator>>> GenerateCapacitySpecificationOperators(
            APIinput apiInput,
            IInputCheckService inputCheckService)
        {
            var compressorData = apiInput.CompressorData;
            var frequencyInverter = apiInput.FrequencyInverterConfig;
            var module = apiInput.SystemConfig.Module;
            var refrigerantCode = apiInput.Refrigerant.Code;

            // A product is a candidate only if it matches the module, supports the refrigerant,
            // allows capacity calculation and belongs to the requested series. The query runs
            // once, at the ToListAsync call below.
            var products = _dbContext.Products
                .Where(p => p.Module == module
                         && p.ProductRefrigerants.Any(r => r.Refrigerant.Code.Equals(refrigerantCode))
                         && p.SupportCapacityCalc
                         && p.Series.Equals(compressorData.Series));

            var productsList = await products.ToListAsync();

            // Inverter matching runs in memory because it uses a static C# method that EF Core
            // cannot translate.
            var productsFiltered = productsList.Where(p => MatchFrequencyInverterType(frequencyInverter, p.FIType)).ToArray();

            // Products whose type fails the BNP standard check at the motor frequency are removed.
            // That frequency comes from the grid frequency and the UL flag of the motor.
            productsFiltered = productsFiltered
                .Where(p => IsBnpStandardValid(p.ProductName, MotorHelper.GetMotorFrequency(apiInput.ElectricGrid.Frequency, compressorData.Motor.IsUL)))
                .ToArray();

            // When nothing is left, the error tells the two cases apart: the module does support
            // the refrigerant, but the other filters removed everything, versus the module never
            // supports this refrigerant at all.
            if (productsFiltered.Length == 0)
            {
                var anyWithRefrigerant = await _dbContext.Products
                    .Where(p => p.Module == module
                             && p.ProductRefrigerants.Any(r => r.Refrigerant.Code.Equals(refrigerantCode)))
                    .AnyAsync();

                return anyWithRefrigerant
                    ? [new CapacitySpecNoCompressorFoundError()]
                    : [new InvalidRefrigerantError()];
            }

            // Products that have no valid operating mode are kept in productsWithModes. They are
            // reported as errors at the end, not passed on for motor filtering.
            var (systemConditions, productsWithModes) = await GetProductsWithModes(productsFiltered, apiInput);
            var filteredProducts = await FilterProductsByMotorVersion(
                productsWithModes
                    .Where(pm => pm.Item2.IsSuccess)
                    .Select(pm => (pm.Item1, pm.Item2.Value))
                    .ToList(),
                apiInput);


            // Each remaining product is validated on its own and in parallel, so one invalid
            // product does not block the others. A null validation result counts as success.
            var validationResults = await Task.WhenAll(
                filteredProducts.Select(async pm =>
                {
                    var validation = await inputCheckService.ValidateInputs([pm.Item1], apiInput);
                    return validation != null && validation.IsFailure
                        ? (Result<(Product, OperatingMode)>)validation.Error
                        : Result.Success(pm);
                }));

            var normSystemConditionsPerOP = apiInput.OperatingPoints
                .Select(op => _operatingConditionsProcessor
                    .GetNormSystemConditions(apiInput.OperatingConditions, op, apiInput.Settings.UnitSystem));



            // The query is lazy, so operators are built only when the loop below enumerates them.
            var operators = validationResults.Where(r => r.IsSuccess)
                .Select(t =>
                {
                    var compressor = CreateCompressorByModule(t.Value.Item1, module);
                    var size = new SystemConditionsOperatingMode(systemConditions, t.Value.Item2);
                    return compressor.ToOperator(apiInput, [size], normSystemConditionsPerOP, _fluidData, _dbContext, _limitsRepository, _productsRepository, inputCheckService);
                });


            // Results come out in a fixed order: successful operators first, then validation
            // failures, then products that had no valid operating mode. Callers may receive a mix
            // of successes and errors.
            var result = new List<Result<IOperator>>();
            foreach (var op in operators)
            {
                result.Add(op);
            }

            foreach (var op in validationResults.Where(r => r.IsFailure).Select(r => (Exception)r.Error))
            {
                result.Add(op);
            }

            foreach (var op in productsWithModes.Where(t => t.Item2.IsFailure).Select(t => t.Item2.Error))
            {
                result.Add(op);
            }

            return result;

        }

        /// <summary>
        /// Validates whether the provided motor frequency is considered valid according to the BNP standard.
        /// </summary>
        /// <param name="productType"> The product type for which the motor frequency is being verified.</param>
        /// <param name="motorFrequency">The frequency of the motor that needs to be verified.</param>
        /// <returns>True if the motor frequency is valid according to BNP standard; otherwise, false.</returns>
        private static bool IsBnpStandardValid(string productType, int motorFrequency)
        {
            // A result code of 0 means the product type is valid at that frequency; any other
            // value rejects the product.
            return BNP_Integration.BNP_Standard(new BNP_Standard_Input { i_Freq = motorFrequency, i_Typ = productType }).result == 0;
        }

        /// <summary>
        /// Creates an instance of a compressor based on the specified module.
        /// </summary>
        /// <param name="product">The product containing details necessary for compressor creation.</param>
        /// <param name="module">The module determining the type of compressor to be instantiated.</param>
        /// <returns>An instance of a compressor corresponding to the specified type.</returns>
        private static ICompressor<CompressorSystemInput> CreateCompressorByModule(
    Product product,
    string module)
        {
            // Module codes are matched exactly and are case-sensitive. An unknown module throws,
            // and that exception propagates out of the LINQ projections in the callers.
            return module switch
            {
                "VELVORA" => new VELVORA.Compressor.VELVORACompressor(product),
                "OS" => new ScrewCompressorOpenDrive(product),
                _ => throw new ArgumentException($"Module '{module}' is not recognized.")
            };
        }

        /// <summary>
        /// Checks if the frequency inverter configuration matches the specified type.
        /// </summary>
        /// <param name="frequencyInverter">The frequency inverter configuration to check.</param>
        /// <param name="fiType">The frequency inverter type to match against.</param>
        /// <returns>True if the frequency inverter type is compatible with the product's requirements; otherwise, false.</returns>
        private static bool MatchFrequencyInverterType(FrequencyInverterConfig frequencyInverter, FrequencyInverterType fiType)
        {
            // A request with no inverter accepts products that need none or have one as optional.
            // Any other request type requires an exact match with the product's inverter type.
            return frequencyInverter.Type switch
            {
                FrequencyInverterType.None => fiType is FrequencyInverterType.None or FrequencyInverterType.Optional,
                _ => fiType == frequencyInverter.Type
            };
        }

        private async Task<(SystemConditions, List<(Product, Result<OperatingMode>)>)> GetProductsWithModes(Product[] products,
            APIinput apiInput)
        {
            // OperatingMode.Empty means the user made no choice, so every mode valid for the
            // module is tried. Otherwise only the selected mode is checked.
            var modesToCheck = apiInput.SystemConfig.OperatingMode is OperatingMode.Empty
                ? _operatingModeService.GetValidOperatingModesForModule(apiInput.SystemConfig.Module)
                : [apiInput.SystemConfig.OperatingMode]; // Inform a specific user-selected modes

            // Calculate the system conditions for the first operating point
            SystemConditions systemConditions = _operatingConditionsProcessor.GetSystemConditions(
                    apiInput.OperatingPoints.First(), apiInput.OperatingConditions);

            // Operating modes are chosen from the first operating point only. Later points do not
            // affect which mode is picked.
            var op = new OperatingPoint(systemConditions.EvaporatingTemperature, systemConditions.CondensingTemperature);
            var productsWithModes = await _operatingModeService.FindValidOperatingModePerProduct(
            products: products,
            operatingPoint: op,
            allValidOperatingModes: modesToCheck,
            settings: apiInput.Settings,
            referenceTemperature: apiInput.OperatingConditions.ReferenceTemperature,
            highPressure: systemConditions.HighPressure,
            condenserOutletTemperature: systemConditions.CondenserOutletTemperature,
            capacityRegulation: apiInput.CompressorData.CapacityRegulation);
            return (systemConditions, productsWithModes.ToList());
        }


        /// <summary>
        /// Filters the provided list of products and their operating modes by selecting the most suitable
        /// motor version for each product's base name, based on constraints such as capacity regulation and refrigerant compatibility.
        /// </summary>
        /// <param name="productsWithModes">A list of products and their respective operating modes to filter.</param>
        /// <param name="apiInput">API input containing constraints like refrigerant code, capacity regulation, and unit system.</param>
        /// <returns>A task that resolves to a filtered list of products and operating modes with optimal motor versions.</returns>
        private async Task<List<(Product, OperatingMode)>> FilterProductsByMotorVersion(
            IList<(Product, OperatingMode)> productsWithModes,
            APIinput apiInput)
        {
            var filteredProducts = new List<(Product, OperatingMode)>();

            foreach (var productWithMode in productsWithModes)
            {
                // The base name is the text before the first '-'. For example, "AB12-2" and
                // "AB12-3" share the base name "AB12" and are treated as motor variants of one
                // product. A name without '-' is its own base name.
                var baseName = productWithMode.Item1.ProductName.Split("-").First();

                // Each base name is handled once. The first occurrence triggers the work for the
                // whole group, and later members are skipped.
                if (filteredProducts.Any(t => t.Item1.ProductName.Split('-').First() == baseName))
                    continue;

                var sameSeriesProducts = productsWithModes.Where(t => t.Item1.ProductName.Split('-').First() == baseName).ToArray();

                // A lone variant is kept without any limit check.
                if (sameSeriesProducts.Length == 1)
                {
                    filteredProducts.AddRange(sameSeriesProducts);
                    continue;
                }

                var bestProduct = await GetBestProductByMotorVersionForOperatingPoints(
                    sameSeriesProducts,
                    apiInput.Refrigerant.Code,
                    apiInput.CompressorData.CapacityRegulation,
                    apiInput.Settings.UserMode,
                    apiInput.OperatingPoints);

                // A group in which no variant keeps every operating point inside the limits is
                // dropped entirely and produces no error result.
                if (bestProduct != null)
                {
                    filteredProducts.Add(bestProduct.Value);
                }
            }

            return filteredProducts;
        }


        /// <summary>
        /// Determines the product with the most optimal motor version, validating that all operating points
        /// fall within the allowed operating limits and conditions for each product and operating mode.
        /// </summary>
        /// <param name="productsWithModes">An array of products and their associated operating modes.</param>
        /// <param name="refrigerantCode">The refrigerant's code used for compatibility checking.</param>
        /// <param name="capacityRegulation">The capacity regulation for the operating points being validated.</param>
        /// <param name="userMode">The current user mode used to determine limit regions.</param>
        /// <param name="operatingPoints">The list of operating points that must remain within the allowed limits.</param>
        /// <returns>
        /// The product and operating mode tuple with the highest motor version that can handle all specified operating points,
        /// or null if no suitable product-mode combination exists.
        /// </returns>
        private async Task<(Product, OperatingMode)?> GetBestProductByMotorVersionForOperatingPoints(
    (Product, OperatingMode)[] productsWithModes,
    string refrigerantCode,
    double capacityRegulation,
    UserMode userMode,
    IList<OperatingPoint> operatingPoints)
        {
            // Limit regions are loaded once, using the first variant and its mode. They are reused
            // for every variant of the group, on the basis that variants sharing a base name share
            // limit data. The array must not be empty.
            var (sampleProduct, sampleMode) = productsWithModes.First();
            var limitRegions = await _limitsRepository.GetLimitRegions(
                [sampleProduct],
                capacityRegulation,
                refrigerantCode,
                userMode,
                sampleMode
            );

            if (limitRegions == null)
            {
                return null;
            }

            // Variants are tried from the highest motor version down, so the first one that fits
            // wins. Variants with no region for their motor are skipped.
            var ordered = productsWithModes.OrderByDescending(t => t.Item1.MotorVersion);

            foreach (var (product, mode) in ordered)
            {
                var motorRegion = _operatingModeService.GetLimitRegionForSelectedMotor(product, limitRegions);
                if (motorRegion == null)
                    continue;

                // Operating points are stored in Kelvin, but limits are checked in Celsius. For
                // example, 273.15 K becomes 0 °C. Every point must be strictly Inside; any other
                // position rejects the variant.
                bool allInside = operatingPoints
                    .Select(operatingPoint => new
                    {
                        operatingPoint,
                        operatingPointInCelsius = operatingPoint.Convert(UnitConverter.KelvinToCelsius)
                    })
                    .Select(c => new
                    {
                        c.operatingPoint,
                        result = Limits.GetOPPositionRegardingLimitRegions(
                            operatingPoint: c.operatingPointInCelsius,
                            limitsRegions: motorRegion)
                    })
                    .Select(c => c.result)
                    .All(result => result.OperatingPointLimitPosition == OperatingPointLimitPosition.Inside);

                if (allInside)
                {
                    return (product, mode);
                }
            }

            return null;
        }
        #endregion
    }
}
