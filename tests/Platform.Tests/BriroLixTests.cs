/*
 * Runs the BriroLix selection pipeline with the real search focus, binary search, final filter and
 * post processor, and with fakes for the operators, the hints and the fluid data. Eight operators
 * have capacities 10 to 80, and a request of 45 must leave only the neighbours 40 and 50. The
 * fluid data proxy records the refrigerant given to Initialize and throws on any other call, so
 * the run also shows that the pipeline calls nothing else on it.
 */
using System.Reflection;
using Domain.Models;
using Domain.Results;
using Tordalio.Selection.Platform;
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.Inputs;
using Tordalio.Selection.Platform.Abstractions.Operator;
using Tordalio.Selection.Platform.Abstractions.OperatorGenerator;
using Tordalio.Selection.Platform.Abstractions.Pipeline;
using Tordalio.Selection.Platform.FinalFilter;
using Tordalio.Selection.Platform.PostProcessor;
using Tordalio.Selection.Platform.SearchAlgorithm;
using Tordalio.Selection.Platform.SearchFocus;

namespace Platform.Tests;

public class BriroLixTests
{
    [Fact]
    public async Task Capacity_calculation_returns_the_compressors_around_the_request_with_their_hints()
    {
        var apiInput = Inputs.Api(capacityRequest: 45);
        // Operator i has displacement i and capacity 10·i, and all of them share the same input.
        var operators = Enumerable.Range(1, 8).Select(i => new FakeOperator(i, 10 * i) { APIinput = apiInput }).ToList();
        var focus = new DefaultSearchFocus();
        var hints = new CountingHintService();
        // Every call on the returned IFluidData goes to InitializeOnlyFluidData.Invoke.
        var fluidData = DispatchProxy.Create<IFluidData, InitializeOnlyFluidData>();

        var briroLix = new BriroLix<APIinput>(fluidData, focus, new Generator(operators), new BinarySearchCapacity(focus),
            new FinalFilterCapacity(focus), new FrequencyRegulatorPostProcessor(), hints);
        var reports = await briroLix.Run(apiInput);

        Assert.Equal([40d, 50d], reports.Select(r => r.Value.Outputs[0].EvaporatorCapacity));
        Assert.Equal("R134a", ((InitializeOnlyFluidData)fluidData).Refrigerant);
        // The hint service is called twice, once for each kept report, and gets a count of 2 each
        // time.
        Assert.Equal([2, 2], hints.ReportCounts);
    }

    private sealed class Generator(IEnumerable<IOperator> operators) : IOperatorGenerator<APIinput>
    {
        /// <summary>
        /// Wraps every operator as a success; nothing fails during generation.
        /// </summary>
        public Task<IEnumerable<Result<IOperator>>> GenerateOperators(APIinput apiInput) =>
            Task.FromResult(operators.Select(o => Result.Success(o)));
    }

    private sealed class CountingHintService : IHintService
    {
        public List<int> ReportCounts { get; } = [];

        public Task CheckAndAssignHints(ISystemReport reports, int reportsCount)
        {
            // Adds under a lock on the list, so concurrent calls from the pipeline cannot corrupt
            // it.
            lock (ReportCounts) ReportCounts.Add(reportsCount);
            return Task.CompletedTask;
        }
    }

    /// <summary>Fluid data of which the pipeline itself only calls Initialize.</summary>
    public class InitializeOnlyFluidData : DispatchProxy
    {
        public string? Refrigerant { get; private set; }

        protected override object? Invoke(MethodInfo? targetMethod, object?[]? args)
        {
            // Any member other than Initialize throws with its name and so fails the test;
            // Initialize's first argument is kept, and null is returned for its void result.
            if (targetMethod?.Name != nameof(IFluidData.Initialize)) throw new NotSupportedException(targetMethod?.Name);
            Refrigerant = (string)args![0]!;
            return null;
        }
    }
}
