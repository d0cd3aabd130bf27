using Tordalio.Selection.Platform.Interfaces;
using Tordalio.Selection.Platform.VELVORA.Inputs;
using Microsoft.Extensions.DependencyInjection;
using Tordalio.Selection.Platform.InputsProcessors;
using Tordalio.Selection.Platform.PostProcessor;
using Tordalio.Selection.Platform.SystemFactories;
using Tordalio.Selection.Platform.OperatorGenerator;
using Tordalio.Selection.Platform.VELVORA.Services;
using Tordalio.Selection.Platform.Services;
using Tordalio.Selection.Platform.Repositories;
using Tordalio.Selection.Platform.SearchAlgorithm;
using Tordalio.Selection.Platform.FinalFilter;
using Tordalio.Selection.Platform.VELVORA.TechData;
using Tordalio.Selection.Platform.Utils;
using Tordalio.Selection.Platform.Operator;
using Tordalio.Selection.Platform.Results;
using Tordalio.Selection.Platform.CompressorSystem;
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
        public static string ModuleId => Id;
        public void RegisterServices(IServiceCollection services)
        {
            // All registrations are scoped, so one request shares a single instance of each
            // service.
            services
                .AddKeyedScoped<BriroLix<VELVORAApiInput>>(Id)
                .AddKeyedScoped<IOperatingConditionsProcessor, OperatingConditionsProcessor>(Id)
                .AddKeyedScoped<IPostProcessor, FrequencyRegulatorPostProcessor>(Id)
                .AddKeyedScoped<ISystemFactory<VELVORAApiInput>, VELVORASystemFactory>(Id)
                .AddKeyedScoped<IOperatorGenerator<VELVORAApiInput>, DefaultOperatorGenerator<VELVORAApiInput>>(Id)
                .AddKeyedScoped<IOperatingModeService, VELVORAOperatingModeService>(Id)
                .AddKeyedScoped<IInputCheckService, VELVORAInputCheckService>(Id)
                .AddKeyedScoped<IProductsRepository, ProductsRepository>(Id)
                .AddKeyedScoped<ISearchAlgorithm, BinarySearchCapacity>(Id)
                .AddKeyedScoped<ILimitsService, LimitsService>(Id)
                .AddKeyedScoped<IFinalFilter, FinalFilterCapacity>(Id)
                .AddKeyedScoped<IHintService, VELVORAHintService>(Id)
                .AddKeyedScoped<IHHKTechData, VELVORATechData>(Id)
                .AddKeyedScoped<ISearchFocus,SearchFocus>(Id)
                .AddKeyedScoped<MeanTemperatureConverter>(Id);
        }
        
        /// <summary>
        /// Sets ModuleId on the DTO before mapping, so the mapped input always carries this
        /// module's id whatever the caller sent.
        /// </summary>
        public static async Task<ApiSystemOutput> Calculation(VELVORAInputsDto inputsDto, [FromKeyedServices(Id)] BriroLix<VELVORAApiInput> briroLix)
        {
            VELVORAInputsMapper inputsMapper = new VELVORAInputsMapper();
            inputsDto.ModuleId = Id;
            VELVORAApiInput velvoraApiInput = inputsMapper.MapToAPIinput(inputsDto);
            IList<Result<ISystemReport>> result = await briroLix.Run(velvoraApiInput);

            VELVORAOutputMapper velvoraOutputMapper = new VELVORAOutputMapper();
            return velvoraOutputMapper.MapOutputs(result);
        }
    }
}
