/*
 * Connects the CS module to the platform and provides its calculation entry point.
 * RegisterServices binds each platform interface to its CS implementation under the key "CS", so
 * consumers must resolve them with that key. Calculation sets the module id on the incoming DTO
 * and maps it to the internal input. It then runs the BriroLix pipeline registered under "CS" and
 * maps the resulting reports into the API output.
 */
using Tordalio.Selection.Platform.CS.Inputs;
using Tordalio.Selection.Platform.CS.Outputs;
using Tordalio.Selection.Platform.CS.Services;
using Tordalio.Selection.Platform.FinalFilter;
using Tordalio.Selection.Platform.Interfaces;
using Tordalio.Selection.Platform.InputsProcessors;
using Tordalio.Selection.Platform.Operator;
using Tordalio.Selection.Platform.OperatorGenerator;
using Tordalio.Selection.Platform.PostProcessor;
using Tordalio.Selection.Platform.Repositories;
using Tordalio.Selection.Platform.SearchAlgorithm;
using Tordalio.Selection.Platform.Services;
using Tordalio.Selection.Platform.SystemFactories;
using Tordalio.Selection.Platform.Utils;

using Microsoft.Extensions.DependencyInjection;

namespace Tordalio.Selection.Platform.CS;

public class CSModuleConfig : IModuleConfig, IModuleIdentifier
{
    /// <summary>
    /// This key is used for every registration below and, as a literal, in the FromKeyedServices
    /// attribute of Calculation; the two must stay equal or the engine cannot be resolved.
    /// </summary>
    public const string Id = "CS";
    public static string ModuleId => Id;

    /// <summary>
    /// Every service is registered as keyed scoped, so within one scope all consumers that use this
    /// key share a single instance.
    /// </summary>
    public void RegisterServices(IServiceCollection services)
    {
        services.AddKeyedScoped<IInputCheckService, CSInputCheckService>( Id );
        services.AddKeyedScoped<ISystemFactory<CSApiInput>, CSSystemFactory>( Id );
        services.AddKeyedScoped<IOperatingConditionsProcessor, OperatingConditionsProcessor>( Id );
        services.AddKeyedScoped<IOperatorGenerator<CSApiInput>, DefaultOperatorGenerator<CSApiInput>>( Id );
        services.AddKeyedScoped<IPostProcessor, FrequencyRegulatorPostProcessor>( Id );
        services.AddKeyedScoped<BriroLix<CSApiInput>>( Id );
        services.AddKeyedScoped<IOperatingModeService, CSOperatingModeService>( Id );
        services.AddKeyedScoped<IProductsRepository, ProductsRepository>( Id );
        services.AddKeyedScoped<ISearchAlgorithm, BinarySearchCapacity>( Id );
        services.AddKeyedScoped<ILimitsService, LimitsService>( Id );
        services.AddKeyedScoped<IFinalFilter, FinalFilterCapacity>( Id );
        services.AddKeyedScoped<ISearchFocus, SearchFocus>( Id );
        services.AddKeyedScoped<MeanTemperatureConverter>( Id );
        services.AddKeyedScoped<IHintService, CSHintService>( Id );
    }

    /// <summary>
    /// Calculate system method associated with a module
    /// </summary>
    public static async Task<ApiSystemOutput> Calculation
    (
        CSInputsDto inputsDto,
        [FromKeyedServices( "CS" )] BriroLix<CSApiInput> briroLix
    ) {
        var inputMapper = new CSInputMapper();
        // Sets the module id before mapping and overwrites any value the caller sent, so the
        // mapped input always carries "CS".
        inputsDto.ModuleId = Id;

        var internalInput = inputMapper.MapToAPIinput( inputsDto );

        // The reports from the run are the only data handed to the output mapper.
        var reports = await briroLix.Run( internalInput );

        var outputMapper = new CSOutputMapper();

        var output = outputMapper.MapOutputs( reports );

        return output;
    }
}
