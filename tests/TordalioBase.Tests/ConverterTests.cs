using Tordalio;

namespace TordalioBase.Tests;

public class ConverterTests
{
    [Theory]
    [InlineData(enUnitConversion.Celsius_Fahrenh, -40, -40)]
    [InlineData(enUnitConversion.Fahrenh_Celsius, 212, 100)]
    [InlineData(enUnitConversion.bar_psi, 10, 145.038)]
    [InlineData(enUnitConversion.kW_kBtuh, 10, 34.121)]
    [InlineData(enUnitConversion.m3h_cfh, 1.699, 60)]
    public void UnitConversion_ConvertsBetweenSiAndIp(enUnitConversion conv, double input, double expected)
    {
        Assert.Equal(expected, Converter.UnitConversion(input, conv), 6);
    }

    /// <summary>
    /// The refrigerant goes to the engine and the database as its name and comes back from it;
    /// each name must lead back to the same refrigerant.
    /// </summary>
    [Fact]
    public void RefEnum_ReadsBackEveryRefrigerantName()
    {
        foreach (enRef r in Enum.GetValues<enRef>())
        {
            Assert.Equal(r, Converter.RefEnum(Converter.Ref(r)));
        }
    }

    /// <summary>
    /// Each CO2 step sends the series of its own slot of SeriesArray to the engine.
    /// </summary>
    [Theory]
    [InlineData(enCO2Step.LT, 1)]
    [InlineData(enCO2Step.MT, 2)]
    [InlineData(enCO2Step.PA, 4)]
    [InlineData(enCO2Step.EJ, 8)]
    public void SeriesNo_TakesTheSeriesOfTheCo2Step(enCO2Step step, int expected)
    {
        var input = new CalculationInput { SeriesArray = new[] { enSeries.CS_CSH, enSeries.CS_CSW, enSeries.ESC_ORBITBoreal, enSeries.ESC_ELH } };
        Assert.Equal(expected, Converter.SeriesNo(input, false, step));
    }

    /// <summary>
    /// The second circuit is judged by its own compressors: two different ones there give 1,
    /// though the first circuit has two equal ones.
    /// </summary>
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void EqualOrIndivSteps_ReadsTheCompressorsOfCircle2(bool preselCapa)
    {
        var input = new CalculationInput { Flags_PreselCapa = preselCapa };
        input.SetNumbOfCompr(1, 2);
        input.SetNumbOfCompr(2, 2);
        for (int i = 0; i < 2; i++)
        {
            var same = input.GetSelPerCompr(i, 1);
            same.Ctype = "4FES-5Y";
            input.SetSelPerCompr(same, i, 1);
        }
        var first = input.GetSelPerCompr(0, 2);
        first.Ctype = "4FES-5Y";
        first.Part = 70;
        input.SetSelPerCompr(first, 0, 2);
        var second = input.GetSelPerCompr(1, 2);
        second.Ctype = "4EES-4Y";
        second.Part = 30;
        input.SetSelPerCompr(second, 1, 2);
        Assert.Equal(1, Converter.EqualOrIndivSteps(input, 2));
    }
}
