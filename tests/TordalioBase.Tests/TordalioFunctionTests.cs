using Tordalio;

namespace TordalioBase.Tests;

/// <summary>
/// The engine wrappers run one engine call each through TordalioFunction.Invoke.
/// </summary>
public class TordalioFunctionTests
{
    [Fact]
    public void BnpStandard_TakesTheMotorOnSuccessAndKeepsItAfterAFailedCall()
    {
        var bnp = new BNP_Standard { Input_Typ = "CS.95", Input_Freq = enPowerFrequence.Hertz50 };

        Assert.Equal(0, bnp.Invoke(false));
        Assert.Equal(0, bnp.Error);
        int number = bnp.Output_Number;
        string code = bnp.Output_MC;
        Assert.True(number > 0);
        Assert.False(string.IsNullOrEmpty(code));

        // A frequency the engine does not know fails; the outputs keep the last motor.
        bnp.Input_Freq = (enPowerFrequence)0;
        Assert.NotEqual(0, bnp.Invoke());
        Assert.Equal(number, bnp.Output_Number);
        Assert.Equal(code, bnp.Output_MC);
    }
}
