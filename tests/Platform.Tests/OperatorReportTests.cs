/*
 * Tests the compressor-system operator's report and the Brent root finder with small hand-written
 * collaborators. The system grows capacity and mass flow linearly with inverter frequency and
 * fails above a fixed current limit. The limits service and the input check only move the inverter
 * frequency, and the output check accepts every output. The report test reads off the regulation
 * range the operator finds between the checked minimum and that limit, and the solver test feeds
 * in a function that fails at its first midpoint.
 */
using Domain.Exceptions;
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Domain.Results;
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.Inputs;
using Tordalio.Selection.Platform.Abstractions.Pipeline;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.Compressor;
using Tordalio.Selection.Platform.Abstractions.SystemConditions;
using Tordalio.Selection.Platform.Operator;
using Tordalio.Selection.Platform.SystemConditions;
using Tordalio.Selection.Platform.Utils;

namespace Platform.Tests;

public class OperatorReportTests
{
    /// <summary>
    /// This is the highest frequency FrequencySystem.Run still answers; any higher one fails with
    /// MaxCurrentExceededInFiError, while the product allows up to 100.
    /// </summary>
    private const int CurrentLimitFrequency = 73;

    [Fact]
    public async Task Report_gives_the_regulation_range_up_to_the_highest_frequency_within_the_current_limit()
    {
        var input = Input(frequency: 50);
        // Only the system, the limits service and the two checks do work here. The null! arguments
        // must stay unused on the report path, and GetCompressor throws if it is called.
        var op = new CompressorSystemOperator<CompressorSystemInput>(new FrequencySystem(), Inputs.Api(), [],
            [input], [input.SystemConditions], null!, new FrequencyLimits(), null!, new MinFrequencyCheck(30), new NoOutputCheck());

        var report = await op.CalculateReport();

        var output = Assert.Single(report.Value.Outputs);
        // The minimum comes from MinFrequencyCheck, not from the input's 50 Hz; the maximum is the
        // highest whole frequency at which Run succeeds.
        Assert.Equal(30, output.MinFrequency);
        Assert.Equal(CurrentLimitFrequency, output.MaxFrequency);
        // Capacities scale with the mass flow at the limit frequencies: 50 Hz gives 5 kW.
        Assert.Equal(3000, output.MinEvaporatorCapacity!.Value, 6);
        // EvaporatorCapacity is frequency × 100, so 30 Hz gives 3000 and 73 Hz gives 7300.
        Assert.Equal(7300, output.MaxEvaporatorCapacity!.Value, 6);
    }

    [Fact]
    public async Task Root_finding_passes_on_the_error_of_a_failed_evaluation()
    {
        var error = new EcoCalculationFailedError();

        // The first midpoint of [0, 10] is 5, where the function fails.
        var result = await Solvers.BrentRootFindingAsync(
            x => Task.FromResult(x == 5 ? Result.Failure<double>(error) : Result.Success(x - 7)), 0, 10, 1e-6, 50);

        // Away from x = 5 the function has its root at 7, so only the failure stops the search
        // from succeeding. Assert.Same requires that very error instance to come back, not a
        // wrapper.
        Assert.Same(error, result.Error);
    }

    /// <summary>
    /// Builds an input in which only the inverter frequency varies; the temperatures are carried by
    /// the Point class below.
    /// </summary>
    private static CompressorSystemInput Input(double frequency) => new()
    {
        SystemConfig = new SystemConfig(),
        Refrigerant = new RefrigerantData { Code = "R134a" },
        CompressorData = new CompressorData { Motor = new Motor() },
        FrequencyInverter = new FrequencyInverterConfig { Type = FrequencyInverterType.INTERNAL, Frequency = frequency },
        SystemConditions = new BasicSystemConditions { CompressorInlet = new Point(270), CondenserOutlet = new Point(300), EvaporatingTemperature = 265 },
        ElectricGrid = new ElectricityGrid(),
        Settings = new Settings()
    };

    /// <summary>Capacity and mass flow proportional to frequency; above the limit the current is exceeded.</summary>
    private sealed class FrequencySystem : ICompressorRefrigerantSystem<CompressorSystemInput, CompressorSystemOutput>
    {
        public ProductRefrigerant ProductRefrigerant { get; } = new() { Product = new Product { NominalDisplacement = 1 } };

        public ICompressor<CompressorSystemInput, CompressorSystemOutput> GetCompressor(ISystemConditions systemConditions) =>
            throw new NotSupportedException();

        /// <summary>
        /// Reads only the inverter frequency. Above CurrentLimitFrequency it fails; otherwise mass
        /// flow is frequency / 100 and both capacities are frequency × 100, so 50 gives 0.5, 5000
        /// and 5000.
        /// </summary>
        public Task<Result<CompressorSystemOutput>> Run(CompressorSystemInput input)
        {
            var frequency = input.FrequencyInverter.Frequency;
            return Task.FromResult(frequency > CurrentLimitFrequency
                ? Result.Failure<CompressorSystemOutput>(new MaxCurrentExceededInFiError())
                : Result.Success(new CompressorSystemOutput
                {
                    Frequency = frequency,
                    CondenserMassFlow = frequency / 100,
                    EvaporatorCapacity = frequency * 100,
                    EvaporatingCapacity = frequency * 100
                }));
        }
    }

    private sealed class FrequencyLimits : Tordalio.Selection.Platform.Services.LimitsServiceBase
    {
        /// <summary>
        /// The with-expressions copy the input and its inverter config, so the caller's input keeps
        /// its frequency while new ones are tried.
        /// </summary>
        public override CompressorSystemInput UpdateInputWithNewFiFrequency(CompressorSystemInput input, int newFrequency) =>
            input with { FrequencyInverter = input.FrequencyInverter with { Frequency = newFrequency } };
        /// <summary>
        /// The cast truncates, so 72.9 reads as 72.
        /// </summary>
        public override int GetFiValueFromInput(CompressorSystemInput input) => (int)input.FrequencyInverter.Frequency;
        public override int GetMaxFiValueForProduct(Product product) => 100;
        protected override int GetMinRegionConstraintBasedOnTC(SortedSet<LimitConstraintAndMaxTc> set, double tcInCelsius, int? input) => 0;
    }

    /// <summary>
    /// Of the three checks, only ValidateAndGetMinFrequencyInput may be reached on the report path;
    /// it returns a copy of the input set to the given minimum frequency.
    /// </summary>
    private sealed class MinFrequencyCheck(int minFrequency) : Tordalio.Selection.Platform.Services.InputCheckServiceBase
    {
        public override Task<Result> ValidateInputs(ProductRefrigerant[] productRefrigerants, APIinput apiInputs) => throw new NotSupportedException();
        public override Task<Result> ValidateCompiledInputs(IEnumerable<CompressorSystemInput> inputs, OperatingConditions operatingConditions, ProductRefrigerant productRefrigerant) => throw new NotSupportedException();
        public override Task<Result<CompressorSystemInput>> ValidateAndGetMinFrequencyInput(CompressorSystemInput input, ProductRefrigerant productRefrigerant) =>
            Task.FromResult(Result.Success(input with { FrequencyInverter = input.FrequencyInverter with { Frequency = minFrequency } }));
    }

    private sealed class NoOutputCheck : IOutputCheckService
    {
        public Task<Result> ValidateOutputs(ProductRefrigerant productRefrigerant, CompressorSystemInput input, CompressorSystemOutput output) =>
            Task.FromResult(Result.Success());
    }

    /// <summary>
    /// A refrigerant point that knows only its temperature: bubble and dew temperatures equal it,
    /// other properties read zero or null, and every update is ignored.
    /// </summary>
    private sealed class Point(double temperature) : IRefrigerantPoint
    {
        public double Temperature => temperature;
        public double Pressure => 0;
        public double Volume => 0;
        public double Enthalpy => 0;
        public double Entropy => 0;
        public double TBubble => temperature;
        public double TDew => temperature;
        public double Kappa => 0;
        public double? Superheating => null;
        public double? Subcooling => null;
        public double MassFlow { get; set; }
        public void SetPressureBoundaryCondition(double pressure) { }
        public void SetTemperatureBoundaryCondition(double temperature) { }
        public void UpdateByTemperatureAndPressure(double temperature, double pressure) { }
        public void UpdateByPressureAndEnthalpy(double pressure, double enthalpy) { }
        public void UpdateByPressureAndEntropy(double pressure, double entropy) { }
        public void UpdateByPressureAndSuperheating(double pressure, double superheating) { }
    }
}
