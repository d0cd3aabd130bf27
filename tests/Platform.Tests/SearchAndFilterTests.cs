/*
 * Checks a binary search over compressor operators and a final filter over system reports, both
 * built on a refrigeration focus without inverter. The fake operators have capacities of 10 to 160
 * kW and are handed over largest first, so the search has to sort them itself. Results are turned
 * back into capacities through a fresh focus's search variable. Failed inputs are checked to come
 * out as the same error objects.
 */
using Domain.Exceptions;
using Domain.Models;
using Domain.Results;
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.Operator;
using Tordalio.Selection.Platform.FinalFilter;
using Tordalio.Selection.Platform.SearchAlgorithm;
using Tordalio.Selection.Platform.SearchFocus;

namespace Platform.Tests;

public class SearchAndFilterTests
{
    private static DefaultSearchFocus Focus()
    {
        var focus = new DefaultSearchFocus();
        // Every test takes its focus from here, so the search, the filter and the capacity
        // readback all use the same mode.
        focus.Initialize(SystemMode.RefrigerationSystem, FrequencyInverterType.WITHOUT);
        return focus;
    }

    /// <summary>Compressors 10, 20, ... 160 kW, given largest first.</summary>
    private static List<FakeOperator> Operators() =>
        Enumerable.Range(1, 16).Reverse().Select(i => new FakeOperator(i, 10 * i)).ToList();

    [Fact]
    public async Task Binary_search_brackets_the_request_sorted_by_capacity_without_calculating_every_compressor()
    {
        // The list is kept so that each fake's Calculations count can be read after the search.
        var operators = Operators();

        var results = await new BinarySearchCapacity(Focus())
            .SearchOperators(operators.Select(o => Result.Success<IOperator>(o)), 75);

        // A request of 75 lies between the 70 and 80 kW compressors, so both neighbours must be
        // among the results, in ascending order.
        var capacities = results.Select(r => Focus().GetSearchVariable(r.Item2.Value)).ToList();
        Assert.Contains(70, capacities);
        Assert.Contains(80, capacities);
        Assert.Equal(capacities.OrderBy(c => c), capacities);
        // Each pair's operator must be the very one inside its report.
        Assert.All(results, r => Assert.Same(r.Operator, ((Tordalio.Selection.Platform.CompressorSystem.CompressorSystemReport)r.Item2.Value).Operator));
        // Fewer than 8 of the 16 operators may have been calculated, which shows the search
        // narrows the list instead of computing every compressor.
        Assert.True(operators.Count(o => o.Calculations > 0) < operators.Count / 2);
    }

    [Theory]
    [InlineData(5, 10)]
    [InlineData(500, 160)]
    public async Task Binary_search_outside_the_range_returns_only_the_nearest_end(double request, double expected)
    {
        // A request of 5 is below the smallest 10 kW and 500 is above the largest 160 kW, so only
        // that end comes back.
        var results = await new BinarySearchCapacity(Focus())
            .SearchOperators(Operators().Select(o => Result.Success<IOperator>(o)), request);

        var only = Assert.Single(results);
        Assert.Equal(expected, Focus().GetSearchVariable(only.Item2.Value));
    }

    [Fact]
    public async Task Binary_search_passes_on_the_errors_when_no_compressor_can_be_built()
    {
        var error = new InvalidCompressorError();

        var results = await new BinarySearchCapacity(Focus())
            .SearchOperators([Result.Failure<IOperator>(error)], 50);

        Assert.Same(error, Assert.Single(results).Item2.Error);
    }

    [Theory]
    [InlineData(FrequencyInverterType.WITHOUT, 90, new double[] { 90, 105 })]
    [InlineData(FrequencyInverterType.INTERNAL, 90, new double[] { 105, 130 })]
    [InlineData(FrequencyInverterType.INTERNAL, 96, new double[] { 96, 105 })]
    public void Final_filter_keeps_an_undersized_compressor_only_without_inverter_or_above_95_percent(
        FrequencyInverterType inverter, double undersized, double[] expected)
    {
        var apiInput = Inputs.Api(100, inverter);
        // Against a request of 100, the 60 is dropped in every case. Without inverter 90 stays.
        // With an internal inverter 90 is below 95 percent and goes, while 96 stays.
        IList<Result<ISystemReport>> reports = new[] { 60, undersized, 105, 130 }
            .Select(capacity => Result.Success<ISystemReport>(Inputs.Report(capacity, apiInput))).ToList();

        var filtered = new FinalFilterCapacity(Focus()).DoFinalFiltering(reports, 100);

        Assert.Equal(expected, filtered.Select(r => r.Value.Outputs[0].EvaporatorCapacity));
    }

    [Fact]
    public void Final_filter_reports_the_nearest_limit_when_every_compressor_is_outside_its_limits()
    {
        // Its second argument, 1, is smaller than the 4 and 2 of the other two errors, and the
        // filter must return exactly this instance.
        var nearest = new HighCondensingTempError(330, 1, TemperatureUnit.Celsius);
        IList<Result<ISystemReport>> reports =
        [
            Result.Failure<ISystemReport>(new LowEvaporatingTempError(250, 4, TemperatureUnit.Celsius)),
            Result.Failure<ISystemReport>(nearest),
            Result.Failure<ISystemReport>(new LowEvaporatingTempError(250, 2, TemperatureUnit.Celsius))
        ];

        var filtered = new FinalFilterCapacity(Focus()).DoFinalFiltering(reports, 100);

        Assert.Same(nearest, Assert.Single(filtered).Error);
    }
}
