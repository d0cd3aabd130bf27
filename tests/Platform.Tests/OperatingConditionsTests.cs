/*
 * Checks that OperatingConditionsProcessorFactory picks its processor by operating mode and that
 * the processor turns an operating point into system conditions. The fluid data is a proxy that
 * answers every call returning double with 500000 and every other call with null, so anything
 * derived from it is predictable: transcritical points keep or optimise the given high pressure,
 * and standard points take their high pressure from the fluid data.
 */
using System.Reflection;
using Domain.Models;
using Domain.Records;
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.OperatingConditionsProcessors;
using Tordalio.Selection.Platform.SystemConditions;

namespace Platform.Tests;

public class OperatingConditionsTests
{
    [Theory]
    [InlineData(0, true)]
    [InlineData(9_000_000, false)]
    public void Transcritical_point_gives_gas_cooler_conditions_with_the_given_or_an_optimised_high_pressure(double highPressure, bool optimize)
    {
        // The factory gets the proxy, the module name and null! as its third argument.
        var factory = new OperatingConditionsProcessorFactory(DispatchProxy.Create<IFluidData, ConstantFluidData>(), "VELVORA", null!);
        // SubcoolingModeTemperature is in °C: 35 + 273.15 gives the expected gas cooler outlet of
        // 308.15 K.
        var conditions = new OperatingConditions { SubcoolingModeTemperature = 35 };

        // The point's second value is the high pressure: 0 turns on optimisation, while 9000000 is
        // kept as given with optimisation off.
        var systemConditions = factory.Create(conditions, OperatingMode.TRANSCRITICAL)
            .GetSystemConditions(new OperatingPoint(263.15, highPressure), conditions);

        var transcritical = Assert.IsType<TranscriticalSystemConditions>(systemConditions);
        Assert.Equal(optimize, transcritical.OptimizeHighPressure);
        Assert.Equal(highPressure, transcritical.HighPressure);
        Assert.Equal(308.15, transcritical.GasCoolerOutletTemperature, 6);
    }

    [Fact]
    public void Subcritical_point_gives_condenser_conditions_at_the_dew_pressures()
    {
        var factory = new OperatingConditionsProcessorFactory(DispatchProxy.Create<IFluidData, ConstantFluidData>(), "CS", null!);
        var conditions = new OperatingConditions();

        // In standard mode the second value, 313.15, stays the condensing temperature, while
        // HighPressure comes from the proxy's constant.
        var systemConditions = factory.Create(conditions, OperatingMode.STANDARD)
            .GetSystemConditions(new OperatingPoint(263.15, 313.15), conditions);

        Assert.IsAssignableFrom<BasicSystemConditions>(systemConditions);
        Assert.Equal(ConstantFluidData.Pressure, systemConditions.HighPressure);
        Assert.Equal(313.15, systemConditions.CondensingTemperature);
    }

    /// <summary>Fluid data that gives one pressure (and temperatures equal to it) for every call.</summary>
    public class ConstantFluidData : DispatchProxy
    {
        public const double Pressure = 500_000;

        /// <summary>
        /// Calls returning void or a reference type get null, so only methods that return double
        /// can be relied on.
        /// </summary>
        protected override object? Invoke(MethodInfo? targetMethod, object?[]? args) =>
            targetMethod!.ReturnType == typeof(double) ? Pressure : null;
    }
}
