/*
 * Shared fakes and builders for the platform tests. FakeOperator and Inputs.Report give the
 * pipeline operators and reports with fixed capacities. Inputs also builds an API input for a
 * capacity search, square limit regions, and product refrigerants with their limits, and it turns
 * °C operating points into Kelvin. TestLimitsService, TestOperatingModeService and
 * MotorVersionsRepository let the operating mode service run on in-memory limits; only the motor
 * version query of the repository is implemented.
 */
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Domain.Records;
using Domain.Results;
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.Inputs;
using Tordalio.Selection.Platform.Abstractions.Operator;
using Tordalio.Selection.Platform.Abstractions.Repositories;
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.Services;

namespace Platform.Tests;

/// <summary>
/// An operator whose report has a fixed evaporator capacity (or fails); counts its calculations.
/// </summary>
internal sealed class FakeOperator(double displacement, double capacity, Exception? error = null) : IOperator
{
    /// <summary>
    /// Counts every CalculateReport call, successful or failing.
    /// </summary>
    public int Calculations { get; private set; }
    public double Capacity => capacity;
    public APIinput APIinput { get; set; } = Inputs.Api();
    public IFluidData FluidData { get; init; } = null!;
    public RefrigerantSystemInfo SystemInfo { get; init; } = new() { TotalNominalDisplacement = displacement };

    public Task<Result<ISystemReport>> CalculateReport()
    {
        Calculations++;
        // Without an error the report carries the fixed capacity and points back at this operator;
        // with one, the failure wraps that exception.
        return Task.FromResult(error is null
            ? Result.Success<ISystemReport>(Inputs.Report(capacity, APIinput, this))
            : Result.Failure<ISystemReport>(error));
    }
}

internal static class Inputs
{
    /// <summary>
    /// By default: capacity specification, a refrigeration system, R134a and no frequency inverter;
    /// the other sections are new empty objects, not null.
    /// </summary>
    public static APIinput Api(double capacityRequest = 0, FrequencyInverterType fiType = FrequencyInverterType.WITHOUT) => new()
    {
        CalculationConfig = new CalculationConfig { CalculationMode = CalculationMode.CapacitySpecification, CapacityRequest = capacityRequest },
        SystemConfig = new SystemConfig { SystemMode = SystemMode.RefrigerationSystem },
        RefrigerantData = new RefrigerantData { Code = "R134a" },
        OperatingConditions = new OperatingConditions(),
        CompressorData = new CompressorData { Motor = new Motor() },
        FrequencyInverterConfig = new FrequencyInverterConfig { Type = fiType },
        ElectricGrid = new ElectricityGrid(),
        Settings = new Settings()
    };

    /// <summary>
    /// One output per report, holding only the evaporator capacity; op is null when not given.
    /// </summary>
    public static CompressorSystemReport Report(double evaporatorCapacity, APIinput apiInput, IOperator op = null!) => new()
    {
        Operator = op,
        APIinput = apiInput,
        Outputs = [new CompressorSystemOutput { EvaporatorCapacity = evaporatorCapacity }]
    };

    /// <summary>A square limit region in °C (T0 on X, TC on Y).</summary>
    public static LimitsRegions Region(string type, double t0Min, double t0Max, double tcMin, double tcMax) => new()
    {
        TypeIdentifier = type,
        Points = [new(t0Min, tcMin), new(t0Max, tcMin), new(t0Max, tcMax), new(t0Min, tcMax)]
    };

    /// <summary>
    /// The product's Id 1 matches the ProductId of its single limits entry, which is for STANDARD
    /// mode, user mode STANDARD and CR step 100 and holds every given region; the name is TEST-
    /// plus the motor version.
    /// </summary>
    public static ProductRefrigerant ProductRefrigerant(int motorVersion, params LimitsRegions[] regions) => new()
    {
        RefrigerantCode = "R134a",
        OperatingMode = OperatingMode.STANDARD,
        Product = new Product { Id = 1, ProductName = $"TEST-{motorVersion}", MotorVersion = motorVersion },
        LimitsData = [new LimitsData { ProductId = 1, OperatingMode = OperatingMode.STANDARD, UserMode = UserMode.STANDARD, CrStep = 100, LimitsRegions = regions.ToList() }]
    };

    /// <summary>An operating point given in °C, as the platform holds it: in Kelvin.</summary>
    public static OperatingPoint Celsius(double t0, double tc) => new(t0 + 273.15, tc + 273.15);
}

/// <summary>Limits read from the product refrigerants' own limits data, as LimitsServiceBase does.</summary>
internal sealed class TestLimitsService : LimitsServiceBase
{
    /// <summary>
    /// Fixed answers for the frequency and region-constraint hooks: the input unchanged, constraint
    /// 0, frequency 0 and maximum 100; the limit checks themselves stay those of LimitsServiceBase.
    /// </summary>
    public override CompressorSystemInput UpdateInputWithNewFiFrequency(CompressorSystemInput input, int newFrequency) => input;
    protected override int GetMinRegionConstraintBasedOnTC(SortedSet<LimitConstraintAndMaxTc> set, double tcInCelsius, int? input) => 0;
    public override int GetFiValueFromInput(CompressorSystemInput input) => 0;
    public override int GetMaxFiValueForProduct(Product product) => 100;
}

/// <summary>
/// The third dependency is null!, so tests using this service must not reach code that needs it.
/// </summary>
internal sealed class TestOperatingModeService(IProductsRepository productsRepository)
    : OperatingModeService(productsRepository, new TestLimitsService(), null!);

/// <summary>Only the motor versions of a product are asked for by the operating mode service.</summary>
internal sealed class MotorVersionsRepository(params int[] motorVersions) : IProductsRepository
{
    /// <summary>
    /// Returns the versions in the order given, such as 2 then 1 in the limit tests; every other
    /// member throws NotSupportedException.
    /// </summary>
    public Task<IReadOnlyList<int>> GetAvailableMotorVersions(ProductRefrigerant productRefrigerant) => Task.FromResult<IReadOnlyList<int>>(motorVersions);
    public Task<char?> GetOilSuffixForProduct(string refrigerantCode, string module) => throw new NotSupportedException();
    public Task<Product> GetProductByName(string productName) => throw new NotSupportedException();
    public Task<bool> ProductExistsAsync(string productName) => throw new NotSupportedException();
    public Task<ProductRefrigerant[]> GetProductRefrigerantsByProductAndRefrigerant(string productName, string refrigerantCode) => throw new NotSupportedException();
    public Task<List<ProductRefrigerant>> GetProductRefrigerantsForCapacitySpec(string module, string refrigerantCode, Series series) => throw new NotSupportedException();
    public Task<bool> ModuleSupportsRefrigerant(string module, string refrigerantCode) => throw new NotSupportedException();
}
