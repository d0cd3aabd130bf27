/*
 * Registers the HELICOM services with dependency injection and provides a static entry point that
 * runs one calculation. The product repository is a singleton, and the API client is a typed HTTP
 * client whose base address is read from configuration. Every other service is scoped and keyed by
 * the module id, so it sits beside other modules' implementations of the same interfaces. Only a
 * resolution that asks for that key will find these services. Calculation maps an inputs DTO to an
 * API input, runs it through the keyed BriroLix pipeline and maps the result to an
 * ApiSystemOutput, so RegisterServices must have run first.
 */
using Tordalio.Selection.Platform.Abstractions;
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
using Tordalio.Selection.Platform.FinalFilter;
using Tordalio.Selection.Platform.HELICOM.Client;
using Tordalio.Selection.Platform.HELICOM.Inputs;
using Tordalio.Selection.Platform.HELICOM.InputsProcessors;
using Tordalio.Selection.Platform.HELICOM.MockData;
using Tordalio.Selection.Platform.HELICOM.Outputs;
using Tordalio.Selection.Platform.HELICOM.Services;
using Tordalio.Selection.Platform.HELICOM.SystemFactories;
using Tordalio.Selection.Platform.OperatingConditionsProcessors;
using Tordalio.Selection.Platform.OperatorGenerator;
using Tordalio.Selection.Platform.PostProcessor;
using Tordalio.Selection.Platform.SearchAlgorithm;
using Tordalio.Selection.Platform.SearchFocus;
using Tordalio.Selection.Platform.Utils;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Tordalio.Selection.Platform.HELICOM;

/// <summary>
/// Module configuration for HELICOM. Registers the module-specific system factory,
/// post-processor and pipeline services, plus a typed
/// <see cref="IHelicomApiClient"/> for the simulation API. The configuration must provide
/// the API base URL under the key <c>HelicomApi:BaseUrl</c>.
/// </summary>
public class HelicomModuleConfig : IModuleConfig, IModuleIdentifier
{
    /// <summary>
    /// A constant is needed because attribute arguments must be compile-time constants, as in the
    /// FromKeyedServices attribute on Calculation. ModuleId exposes the same value for
    /// IModuleIdentifier.
    /// </summary>
    public const string Id = "HELICOM";
    public static string ModuleId => Id;
    private const string BaseUrlConfigKey = "HelicomApi:BaseUrl";

    public void RegisterServices(IServiceCollection services)
    {
        services.AddSingleton<IHelicomProductRepository, HelicomProductRepository>();

        // The configure lambda runs when a client instance is created, not during registration, so
        // a missing key only throws once something resolves IHelicomApiClient. A value that is not
        // an absolute URI string makes the Uri constructor throw at that same point.
        services.AddHttpClient<IHelicomApiClient, HelicomApiClient>((sp, client) =>
        {
            var config = sp.GetRequiredService<IConfiguration>();
            var baseUrl = config[BaseUrlConfigKey]
                          ?? throw new InvalidOperationException($"Missing configuration value '{BaseUrlConfigKey}' for HELICOM service.");
            client.BaseAddress = new Uri(baseUrl);
        });

        // Each keyed registration uses ModuleId as the key, so consumers must resolve with that
        // key. A plain GetService<IPostProcessor>() would not return these.
        services.AddKeyedScoped<IOperatingConditionsProcessorFactory, OperatingConditionsProcessorFactory>(ModuleId);
        services.AddKeyedScoped<INormOperatingConditionsProvider, HelicomNormOperatingConditionsProvider>(ModuleId);
        services.AddKeyedScoped<IPostProcessor, FrequencyRegulatorPostProcessor>(ModuleId);

        services.AddKeyedScoped<ISystemFactory<HelicomApiInput, HelicomCompressorSystemInput>, HelicomSystemFactory>(ModuleId);
        services.AddKeyedScoped<IOperatorGenerator<HelicomApiInput>, DefaultOperatorGenerator<HelicomApiInput, HelicomCompressorSystemInput>>(ModuleId);

        services.AddKeyedScoped<IOperatingModeService, HelicomOperatingModeService>(ModuleId);
        services.AddKeyedScoped<IOutputCheckService, HelicomOutputCheckService>(ModuleId);
        services.AddKeyedScoped<IInputCheckService, HelicomInputCheckService>(ModuleId);
        services.AddKeyedScoped<IHintsRepository, HelicomHintsRepository>(ModuleId);
        services.AddKeyedScoped<IProductsRepository, HelicomProductsRepository>(ModuleId);
        services.AddKeyedScoped<ISearchAlgorithm, BinarySearchCapacity>(ModuleId);
        services.AddKeyedScoped<ILimitsService, HelicomLimitsService>(ModuleId);
        services.AddKeyedScoped<IFinalFilter, FinalFilterCapacity>(ModuleId);
        services.AddKeyedScoped<IHintService, HelicomHintService>(ModuleId);
        services.AddKeyedScoped<ISearchFocus, DefaultSearchFocus>(ModuleId);
        // Concrete types are registered under the key too, which lets Calculation receive
        // BriroLix<HelicomApiInput> through FromKeyedServices(Id).
        services.AddKeyedScoped<MeanTemperatureConverter>(ModuleId);
        services.AddKeyedScoped<BriroLix<HelicomApiInput>>(ModuleId);
    }

    public static async Task<ApiSystemOutput> Calculation(
        HELICOMInputsDto inputsDto,
        [FromKeyedServices(Id)] BriroLix<HelicomApiInput> briroLix)
    {
        var mapper = new HelicomInputsMapper();
        // This overwrites the module id on the caller's DTO in place, replacing any value it held,
        // before the DTO is mapped.
        inputsDto.ModuleId = Id;
        var app = mapper.MapToAPIinput(inputsDto);

        // No exception is caught here, so any failure inside the pipeline propagates to the caller
        // of Calculation.
        var calculation = await briroLix.Run(app);
        return new HelicomOutputMapper().MapOutputs(calculation);
    }
}
