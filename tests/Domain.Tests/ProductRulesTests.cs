/*
 * Unit tests of domain rules, each calling one helper with fixed data: splitting an oil suffix off
 * a product name, telling varistep capacity steps from the listed ones, which operating modes
 * allow part-load regulation, which mode a series stores its limits under, the unit in a
 * temperature error message, and decoding the engine options word.
 */
using Domain.Exceptions;
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Domain.Utils;

namespace Domain.Tests;

public class ProductRulesTests
{
    [Theory]
    [InlineData("CSH7573-60Y", "CSH7573-60", 'Y')]
    [InlineData("4FES-5", "4FES-5", null)]
    public void ProductName_SplitsOffTheOilSuffix(string input, string productName, char? oilSuffix)
    {
        // CSH7573-60Y gives up its trailing Y as the suffix, while 4FES-5 keeps its whole name and
        // gets a null suffix.
        var info = ProductUtils.GetProductNameAndOilSuffix(input);

        Assert.Equal(productName, info.ProductName);
        Assert.Equal(oilSuffix, info.OilSuffix);
    }

    [Theory]
    [InlineData("50", false)]
    [InlineData("60", true)]
    public void Varistep_IsAStepOutsideTheMechanicalSteps(string step, bool isVaristep)
    {
        // The mechanical steps are the semicolon-separated list; 50 is in it, so it is not
        // varistep, and 60 is not, so it is.
        var info = new CRProductInformation { Id = "4cyltandemstd", AvailableCapacitySteps = "25;50;75;100" };

        Assert.Equal(isVaristep, info.IsVaristep(step));
    }

    [Theory]
    [InlineData(OperatingMode.STANDARD, 50, true)]
    [InlineData(OperatingMode.TRANSCRITICAL, 50, false)]
    [InlineData(OperatingMode.TRANSCRITICAL, 100, true)]
    public void CapacityRegulation_BelowFullLoad_OnlyInStandardMode(OperatingMode mode, int cr, bool compatible)
    {
        // 50 % is accepted only in STANDARD mode, and 100 % is accepted in TRANSCRITICAL mode too.
        Assert.Equal(compatible, mode.IsCompatibleWithCapacityRegulation(cr));
    }

    [Fact]
    public void TranscriticalSeries_StoreTheirLimitsUnderStandardMode()
    {
        // For the STDCO2TRANS series, transcritical resolves to STANDARD; for CSH it stays
        // TRANSCRITICAL.
        Assert.Equal(OperatingMode.STANDARD, OperatingMode.TRANSCRITICAL.ResolveStoredOperatingMode(Series.STDCO2TRANS));
        Assert.Equal(OperatingMode.TRANSCRITICAL, OperatingMode.TRANSCRITICAL.ResolveStoredOperatingMode(Series.CSH));
    }

    [Theory]
    [InlineData(TemperatureUnit.Celsius, "-10,0 °C")]
    [InlineData(TemperatureUnit.Fahrenheit, "14,0 °F")]
    public void TemperatureError_StatesTheLimitInTheUsersUnit(TemperatureUnit unit, string message)
    {
        // 263.15 K is -10 °C and 14 °F; the message has one decimal with a comma, and the code is
        // -31 in both units.
        var error = new LowEvaporatingTempError(263.15, 1.5, unit);

        Assert.Equal(message, error.ErrorMessage);
        Assert.Equal(-31, error.ErrorCode);
    }

    [Theory]
    [InlineData(0x14, CalculationMode.TypeSpecification, SystemMode.RefrigerationSystem)]
    [InlineData(0x16, CalculationMode.CapacitySpecification, SystemMode.RefrigerationSystem)]
    [InlineData(0x40016, CalculationMode.CapacitySpecification, SystemMode.HeatPumpSystem)]
    public void Flags_DecodeTheEngineOptionsWord(int flags, CalculationMode mode, SystemMode system)
    {
        // The word is the legacy engine's: 0x2 preselects by capacity, 0x40000 calculates a heat pump.
        var decoded = Flags.ConvertFlags(flags);

        // 0x16 is 0x14 with 0x2 set, so it turns type specification into capacity specification;
        // 0x40016 adds 0x40000, so the same word also switches to the heat pump system.
        Assert.Equal(mode, decoded.CalculationMode);
        Assert.Equal(system, decoded.CalcWithHeatPump);
    }
}
