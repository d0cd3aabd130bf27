/*
 * Builds a DI container in which modules A and B register the same collaborator types as keyed
 * scoped services, along with a keyed BriroLix, and then resolves the BriroLix of B. The hint
 * service is the only collaborator that knows its key, because its factory stores it, so reading
 * the private _hintService field tells which module's collaborators were injected. With
 * validateScopes the provider rejects scoped services resolved from the root, so the test resolves
 * inside a scope.
 */
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using Tordalio.Selection.Platform;
using Tordalio.Selection.Platform.Abstractions.FinalFilter;
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.Inputs;
using Tordalio.Selection.Platform.Abstractions.OperatorGenerator;
using Tordalio.Selection.Platform.Abstractions.Pipeline;
using Tordalio.Selection.Platform.Abstractions.PostProcessor;
using Tordalio.Selection.Platform.Abstractions.SearchAlgorithm;
using Tordalio.Selection.Platform.Abstractions.SearchFocus;
using Tordalio.Selection.Platform.FinalFilter;
using Tordalio.Selection.Platform.PostProcessor;
using Tordalio.Selection.Platform.SearchAlgorithm;
using Tordalio.Selection.Platform.SearchFocus;

namespace Platform.Tests;

public class ModuleRegistrationTests
{
    /// <summary>
    /// A module registers the platform and its collaborators under its Id, as the module
    /// configurations do; the platform must be built from the collaborators of that Id only.
    /// </summary>
    [Fact]
    public void Platform_resolved_under_a_module_key_gets_that_modules_collaborators()
    {
        var services = new ServiceCollection();
        // The fluid data is registered without a key, so both modules get it from the same
        // registration.
        services.AddScoped(_ => DispatchProxy.Create<IFluidData, BriroLixTests.InitializeOnlyFluidData>());
        foreach (var module in new[] { "A", "B" })
        {
            services.AddKeyedScoped<ISearchFocus, DefaultSearchFocus>(module);
            services.AddKeyedScoped<ISearchAlgorithm, BinarySearchCapacity>(module);
            services.AddKeyedScoped<IFinalFilter, FinalFilterCapacity>(module);
            services.AddKeyedScoped<IPostProcessor, FrequencyRegulatorPostProcessor>(module);
            services.AddKeyedScoped<IOperatorGenerator<APIinput>>(module, (_, _) => new NoOperators());
            // Keyed factories receive the service key as their second argument; ModuleHints keeps
            // it as Module.
            services.AddKeyedScoped<IHintService>(module, (_, key) => new ModuleHints((string)key!));
            // The keyed BriroLix has no factory, so the container builds it through its
            // constructor.
            services.AddKeyedScoped<BriroLix<APIinput>>(module);
        }

        using var scope = services.BuildServiceProvider(validateScopes: true).CreateScope();
        var briroLix = scope.ServiceProvider.GetRequiredKeyedService<BriroLix<APIinput>>("B");

        // Reflection ties the test to the field name _hintService; if the field is renamed,
        // GetField returns null and GetValue throws.
        var hintService = typeof(BriroLix<APIinput>).GetField("_hintService", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(briroLix);
        Assert.Equal("B", Assert.IsType<ModuleHints>(hintService).Module);
    }

    private sealed class NoOperators : IOperatorGenerator<APIinput>
    {
        /// <summary>
        /// Yields no operators; the test only builds the pipeline and never runs it.
        /// </summary>
        public Task<IEnumerable<Domain.Results.Result<Tordalio.Selection.Platform.Abstractions.Operator.IOperator>>> GenerateOperators(APIinput apiInput) =>
            Task.FromResult(Enumerable.Empty<Domain.Results.Result<Tordalio.Selection.Platform.Abstractions.Operator.IOperator>>());
    }

    private sealed record ModuleHints(string Module) : IHintService
    {
        public Task CheckAndAssignHints(Tordalio.Selection.Platform.Abstractions.CompressorSystem.ISystemReport reports, int reportsCount) => Task.CompletedTask;
    }
}
