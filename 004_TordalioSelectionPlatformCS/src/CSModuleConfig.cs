/*
 * Registers the CS module's services in a dependency-injection container, each under the key "CS",
 * and exposes a static calculation entry point that uses them. RegisterServices must have run
 * before Calculation can be called, because Calculation receives its BriroLix<CSApiInput> from the
 * keyed registration made here. Calculation maps the inputs DTO to a CSApiInput, runs it through
 * BriroLix and maps the result to an ApiSystemOutput. Every registration is scoped, so consumers
 * asking for the same key within one scope share one instance.
 */
using System;
using System.Threading.Tasks;
using Tordalio.Selection.Platform;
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
using Tordalio.Selection.Platform.CS.Compressor;
using Tordalio.Selection.Platform.CS.InputsProcessors;
using Tordalio.Selection.Platform.CS.Inputs;
using Tordalio.Selection.Platform.CS.Outputs;
using Tordalio.Selection.Platform.CS.PostProcessor;
using Tordalio.Selection.Platform.CS.Services;
using Tordalio.Selection.Platform.CS.SystemFactories;
using Tordalio.Selection.Platform.Data;
using Tordalio.Selection.Platform.Data.Repositories;
using Tordalio.Selection.Platform.FinalFilter;
using Tordalio.Selection.Platform.OperatingConditionsProcessors;
using Tordalio.Selection.Platform.OperatorGenerator;
using Tordalio.Selection.Platform.SearchAlgorithm;
using Tordalio.Selection.Platform.SearchFocus;
using Tordalio.Selection.Platform.Services;
using Tordalio.Selection.Platform.Utils;
using Microsoft.Extensions.DependencyInjection;
using Domain.Models;

namespace Tordalio.Selection.Platform.CS
{
    public class CSModuleConfig : IModuleConfig, IModuleIdentifier
    {
        /// <summary>
        /// Serves as the DI key for every registration below and is also written into each incoming
        /// DTO by Calculation.
        /// </summary>
        public const string Id = "CS";

        public static string ModuleId => Id;

        /// <summary>
        /// Services that ask for a dependency by Id only find the implementations registered here,
        /// so a type added to the module needs its own keyed registration with the same key.
        /// </summary>
        public void RegisterServices (IServiceCollection services)
        {
            services.AddKeyedScoped<IOperatingModeService, CSOperatingModeService> (Id);
            services.AddKeyedScoped<IOperatingConditionsProcessorFactory, OperatingConditionsProcessorFactory> (Id);
            services.AddKeyedScoped<INormOperatingConditionsProvider, CSNormOperatingConditionsProvider> (Id);
            services.AddKeyedScoped<IProductsRepository, ProductsRepository> (Id);
            // The generic arguments tie the operator generator to the CS input types, and the
            // system factory registered below uses the same pair of types.
            services.AddKeyedScoped<IOperatorGenerator<CSApiInput>, DefaultOperatorGenerator<CSApiInput, CompressorSystemInput>> (Id);
            services.AddKeyedScoped<IHintsRepository, HintsRepository> (Id);
            services.AddKeyedScoped<IHintService, CSHintService> (Id);
            services.AddKeyedScoped<ISearchAlgorithm, BinarySearchCapacity> (Id);
            services.AddKeyedScoped<IInputCheckService, CSInputCheckService> (Id);
            services.AddKeyedScoped<IOutputCheckService, CSOutputCheckService> (Id);
            services.AddKeyedScoped<ILimitsService, CSLimitsService> (Id);
            // CSInputCheckService asks for the limits service by the series key CS2019: the same
            // scoped instance as under Id.
            services.AddKeyedScoped<ILimitsService> (Series.CS2019,
                (sp, _) => sp.GetRequiredKeyedService<ILimitsService> (Id));
            // The final filter, search focus and search algorithm are registered under the same
            // key as the rest of the module.
            services.AddKeyedScoped<IFinalFilter, FinalFilterCapacity> (Id);
            services.AddKeyedScoped<ISearchFocus, DefaultSearchFocus> (Id);
            services.AddKeyedScoped<ISystemFactory<CSApiInput, CompressorSystemInput>, CSSystemFactory> (Id);
            services.AddKeyedScoped<IPostProcessor, CSVPostProcessor> (Id);
            services.AddKeyedScoped<MeanTemperatureConverter> (Id);
            services.AddKeyedScoped<BriroLix<CSApiInput>> (Id);
            // A factory lambda is needed because TechDataService takes two literal numbers that
            // the container cannot supply, while its repository comes from the keyed
            // ProductsRepository of this scope.
            services.AddKeyedScoped<ITechDataService> (Id,
                (sp, _) => new TechDataService (
                    sp.GetRequiredKeyedService<IProductsRepository> (Id), 2900, 3500));
        }

        /// <summary>
        /// The FromKeyedServices attribute makes the caller's container inject the BriroLix
        /// registered under Id, so this method works only after RegisterServices has run.
        /// </summary>
        public static async Task<ApiSystemOutput> Calculation (CSInputsDto inputsDto, [FromKeyedServices (Id)] BriroLix<CSApiInput> briroLix)
        {
            CSInputMapper mapper = new ();
            // Any ModuleId the caller sent is overwritten before mapping, so the mapped input
            // always carries this module's key.
            inputsDto.ModuleId = Id;
            CSApiInput input = mapper.MapToAPIinput(inputsDto);

            // The run result is passed straight to the output mapper without a success check here.
            var result = await briroLix.Run(input);
            return new CSOutputMapper().MapOutputs(result);
        }
    }
}
