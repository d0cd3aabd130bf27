/*
 * Wires the VELVORA module into dependency injection and runs one calculation through it.
 * RegisterServices adds each service as scoped under the key Id, plus three aliases keyed by class
 * name that resolve back to the Id instances. Calculation maps the incoming DTO to an API input,
 * runs the keyed BriroLix pipeline and maps its list of results to one API output.
 */
using Tordalio.Selection.Platform.Abstractions;
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.FinalFilter;
using Tordalio.Selection.Platform.Abstractions.OperatingConditionsProcessors;
using Tordalio.Selection.Platform.Abstractions.Operator;
using Tordalio.Selection.Platform.Abstractions.OperatorGenerator;
using Tordalio.Selection.Platform.Abstractions.Pipeline;
using Tordalio.Selection.Platform.Abstractions.PostProcessor;
using Tordalio.Selection.Platform.Abstractions.Repositories;
using Tordalio.Selection.Platform.Abstractions.SearchAlgorithm;
using Tordalio.Selection.Platform.Abstractions.SearchFocus;
using Tordalio.Selection.Platform.Abstractions.SystemFactories;
using Tordalio.Selection.Platform.VELVORA.Inputs;
using Microsoft.Extensions.DependencyInjection;
using Tordalio.Selection.Platform.Data.Repositories;
using Tordalio.Selection.Platform.OperatingConditionsProcessors;
using Tordalio.Selection.Platform.PostProcessor;
using Tordalio.Selection.Platform.VELVORA.InputsProcessors;
using Tordalio.Selection.Platform.SystemFactories;
using Tordalio.Selection.Platform.OperatorGenerator;
using Tordalio.Selection.Platform.VELVORA.Services;
using Tordalio.Selection.Platform.Services;
using Tordalio.Selection.Platform.SearchAlgorithm;
using Tordalio.Selection.Platform.FinalFilter;
using Tordalio.Selection.Platform.Utils;
using Domain.Results;
using Tordalio.Selection.Platform.VELVORA.Outputs;

namespace Tordalio.Selection.Platform.VELVORA
{
    /// <summary>
    /// Registers every VELVORA service under the same key Id, so keyed consumers such as
    /// OperatingConditionsProcessor get VELVORA versions and VELVORA as their module id.
    /// </summary>
    public class VELVORAModuleConfig : IModuleConfig, IModuleIdentifier
    {
        /// <summary>
        /// Id must match the "VELVORA" case in OperatingConditionsProcessor.GetNormSystemConditions, or
        /// rating-condition lookup throws.
        /// </summary>
        public const string Id = nameof(Modules.VELVORA);
        /// <summary>
        /// Static IModuleIdentifier member that returns the same constant as Id.
        /// </summary>
        public static string ModuleId => Id;
        /// <summary>
        /// BriroLix and MeanTemperatureConverter are registered as their own concrete types, so
        /// consumers must request those types under Id. TechDataService is built by a factory
        /// because it needs two plain numbers that injection cannot supply.
        /// </summary>
        public void RegisterServices(IServiceCollection services)
        {
            // Each interface is resolved per module key, so another module can register its own
            // implementation of the same interface under its own key without conflict.
            services
                .AddKeyedScoped<BriroLix<VELVORAApiInput>>(Id)
                .AddKeyedScoped<IOperatingConditionsProcessorFactory, OperatingConditionsProcessorFactory>(Id)
                .AddKeyedScoped<INormOperatingConditionsProvider, VELVORANormOperatingConditionsProvider>(Id)
                .AddKeyedScoped<IPostProcessor, FrequencyRegulatorPostProcessor>(Id)
                .AddKeyedScoped<ISystemFactory<VELVORAApiInput, CompressorSystemInput>, VELVORASystemFactory>(Id)
                .AddKeyedScoped<IOperatorGenerator<VELVORAApiInput>, DefaultOperatorGenerator<VELVORAApiInput, CompressorSystemInput>>(Id)
                .AddKeyedScoped<IOperatingModeService, VELVORAOperatingModeService>(Id)
                .AddKeyedScoped<IInputCheckService, VELVORAInputCheckService>(Id)
                .AddKeyedScoped<IOutputCheckService, VELVORAOutputCheckService>(Id)
                .AddKeyedScoped<IProductsRepository, ProductsRepository>(Id)
                .AddKeyedScoped<ISearchAlgorithm, BinarySearchCapacity>(Id)
                .AddKeyedScoped<ILimitsService, VELVORALimitsService>(Id)
                .AddKeyedScoped<IFinalFilter, FinalFilterCapacity>(Id)
                .AddKeyedScoped<IHintService, VELVORAHintService>(Id)
                .AddKeyedScoped<IHintsRepository, VELVORAHintsRepository>(Id)
                // TechDataService (the fuller copy of VELVORATechData) with the VELVORA motor speeds
                // at 50 Hz and 60 Hz.
                .AddKeyedScoped<ITechDataService>(Id,
                    (sp, _) => new TechDataService(sp.GetRequiredKeyedService<IProductsRepository>(Id), 1450, 1750))
                .AddKeyedScoped<ISearchFocus, VELVORASearchFocus>(Id)
                .AddKeyedScoped<MeanTemperatureConverter>(Id)
                // VELVORAHintService asks for these by class name: the same scoped instances as
                // under Id, so the search focus it reads is the one the platform initialised.
                .AddKeyedScoped<ILimitsService>(nameof(VELVORALimitsService), (sp, _) => sp.GetRequiredKeyedService<ILimitsService>(Id))
                .AddKeyedScoped<ISearchFocus>(nameof(VELVORASearchFocus), (sp, _) => sp.GetRequiredKeyedService<ISearchFocus>(Id))
                .AddKeyedScoped<IHintsRepository>(nameof(VELVORAHintsRepository), (sp, _) => sp.GetRequiredKeyedService<IHintsRepository>(Id));
        }
        
        /// <summary>
        /// Static entry point whose pipeline argument is resolved under Id, so it works only in a
        /// container where RegisterServices has run.
        /// </summary>
        public static async Task<ApiSystemOutput> Calculation(VELVORAInputsDto inputsDto, [FromKeyedServices(Id)] BriroLix<VELVORAApiInput> briroLix)
        {
            VELVORAInputsMapper inputsMapper = new VELVORAInputsMapper();
            // Set before mapping, so the mapper sees the module id on the DTO.
            inputsDto.ModuleId = Id;
            VELVORAApiInput velvoraApiInput = inputsMapper.MapToAPIinput(inputsDto);
            // Run yields a list of Result<ISystemReport>, which is mapped as a whole into one
            // ApiSystemOutput.
            IList<Result<ISystemReport>> result = await briroLix.Run(velvoraApiInput);

            VELVORAOutputMapper velvoraOutputMapper = new VELVORAOutputMapper();
            return velvoraOutputMapper.MapOutputs(result);
        }
    }
}
