/*
 * Tests the GalriRio engine's calculation calls directly. Each test builds the inputs for one call
 * and checks the outputs, either between two operating points or against a second call on the same
 * type. The motor helper chains two calls, so the second call runs on what the first returns. The
 * pack test checks that the pack totals equal the sum of the per-compressor rows.
 */
using BelraNex;

namespace BelraNex.Tests;

public class GalriRioTests
{
    /// <summary>
    /// xUnit creates a new test class instance for each test, so no engine state is shared between
    /// tests through this field.
    /// </summary>
    private readonly GalriRio.GalriRio _engine = new();

    private (BNP_Standard_Output standard, BNP_TechData_Output techData) Motor(int freqId)
    {
        var standard = _engine.BNP_Standard(new BNP_Standard_Input { i_Typ = "4FES-5Y", i_NPath = "", i_Freq = freqId });
        // BNP_TechData is keyed by the o_Number, o_Design and o_OpVolt that BNP_Standard returns
        // for the same type, so the standard call must run first; both calls get an empty i_NPath.
        var techData = _engine.BNP_TechData(new BNP_TechData_Input
        {
            i_Typ = "4FES-5Y",
            i_NPath = "",
            i_Number = standard.o_Number,
            i_Design = standard.o_Design,
            i_OpVolt = standard.o_OpVolt
        });
        return (standard, techData);
    }

    [Fact]
    public void BNP_Standard_HigherFrequencyGivesFasterMotorWithMoreCurrent()
    {
        var at50 = Motor(1);
        var at60 = Motor(2);

        Assert.Equal(0, at50.standard.result);
        Assert.Equal(0, at60.standard.result);
        Assert.Equal(0, at60.techData.result);
        // Ids 2 and 1 are compared only by direction: o_Factor and o_WC must both be larger for id
        // 2, with no absolute values checked.
        Assert.True(at60.standard.o_Factor > at50.standard.o_Factor);
        Assert.True(at60.techData.o_WC > at50.techData.o_WC);
        Assert.Equal("414-506", at60.standard.o_VR);
    }

    [Fact]
    public void BNP_Standard_UnknownFrequencyIsAnError()
    {
        var output = _engine.BNP_Standard(new BNP_Standard_Input { i_Typ = "4FES-5Y", i_NPath = "", i_Freq = 0 });

        // Id 0 lies outside the ids 1 and 2 used above, and any non-zero result code passes.
        Assert.NotEqual(0, output.result);
    }

    /// <summary>
    /// i_TL follows i_TC while i_T0, i_TS and i_OV stay fixed, so two design points differ only in
    /// condensing temperature.
    /// </summary>
    private CS_Design_Output Design(double tc) => _engine.CS_Design(new CS_Design_Input
    {
        i_Typ = "CSH7573-60Y",
        i_Ref = "R134a",
        i_T0 = 0,
        i_TC = tc,
        i_TS = 10,
        i_TL = tc,
        i_OV = 400
    });

    [Fact]
    public void CS_Design_HigherCondensingTemperatureGivesLessCapacityAndMorePower()
    {
        var at40 = Design(40);
        var at50 = Design(50);

        Assert.Equal(0, at40.result);
        Assert.Equal("CSH7573-60Y", at40.o_T1);
        Assert.True(at50.o_Q1 < at40.o_Q1);
        Assert.True(at50.output_1 > at40.output_1);
        Assert.True(at50.o_TH1 > at40.o_TH1);
    }

    [Fact]
    public void BNP_Motors_ListsTheStandardMotorOfTheFrequency()
    {
        var standard = _engine.BNP_Standard(new BNP_Standard_Input { i_Typ = "4FES-5Y", i_NPath = "", i_Freq = 2 });
        var motors = _engine.BNP_Motors(new BNP_Motors_Input { i_Typ = "4FES-5Y", i_NPath = "", i_Freq = 2 });

        Assert.Equal(0, motors.result);
        // o_Std is an index into o_Data; the entry there must carry the same number and operating
        // voltage that BNP_Standard reports for id 2.
        var std = motors.o_Data[motors.o_Std];
        Assert.Equal(standard.o_Number, std.Number);
        Assert.Equal(standard.o_OpVolt, std.OpVolt);
    }
}

public class GalriRioBufferTests
{
    private readonly GalriRio.GalriRio _engine = new();

    private WBCFG_Package_Output Package(params string[] types)
    {
        // i_NC tells the engine how many i_TTyp and i_Part slots are filled; the loop writes into
        // arrays the input object already holds and gives each compressor a part of 100.
        var input = new WBCFG_Package_Input { i_Ref = "R404A", i_T0 = -10, i_TC = 40, i_TS = 0, i_TL = 40, i_NC = types.Length };
        for (int k = 0; k < types.Length; k++)
        {
            input.i_TTyp[k] = types[k];
            input.i_Part[k] = 100;
        }
        return _engine.WBCFG_Package(input);
    }

    [Fact]
    public void WBCFG_Package_SumsTheCompressorsOfThePack()
    {
        var single = Package("4FES-5Y");
        var pair = Package("4FES-5Y", "4EES-4Y");

        Assert.Equal(0, pair.result);
        Assert.Equal(2, pair.o_TData.Length);
        Assert.Equal(new[] { "4FES-5Y", "4EES-4Y" }, pair.o_TTyp);
        // Precision 6 compares the pack total with the sum of the two rows to six decimal places,
        // so floating-point rounding cannot fail the check.
        Assert.Equal(pair.o_TData[0].o_Q0 + pair.o_TData[1].o_Q0, pair.o_Q0C, 6);
        Assert.True(pair.o_Q0C > single.o_Q0C);
    }
}
