/*
 * Each test sets the fluid and working folder through a fresh CPhysPropGlobalSetting, builds a
 * calculator and then reads single properties, whole states or one raw value. The checks are
 * ranges and relations rather than exact values: saturation pressure rising with temperature,
 * phase following the state, two-phase transport results agreeing, and an unknown fluid code
 * returning a fixed error value.
 */
using SolroVik;
using static SolroVik.CPhysPropCalculator;

namespace SolroVik.Tests;

/// <summary>
/// The calculator's job on the ASEREP stand-in: properties of a refrigerant state, by fluid code,
/// temperature in C and pressure in Pa.
/// </summary>
public class CPhysPropCalculatorTests
{
    /// <summary>
    /// Marks an input as not given; the same value also comes back for a property the state lacks,
    /// such as the vapour density of a subcooled liquid.
    /// </summary>
    const float NotGiven = -1e35f;
    const int R134a = 81;

    static CPhysPropCalculator Calculator(int fluidCode)
    {
        var setting = new CPhysPropGlobalSetting();
        setting.SetPhysPropWorkingFolder(AppContext.BaseDirectory);
        setting.SetPhysPropFluid(1, fluidCode, 0);
        return new CPhysPropCalculator();
    }

    [Fact]
    public void PropertiesFollowTheState()
    {
        var calc = Calculator(R134a);
        string unit = "";

        float p0 = calc.GetPhysProp(ppProperty.ppSATURATION_PRESSURE, 0, NotGiven, 0, 1, ref unit);
        Assert.Equal("Pa", unit);
        float p40 = calc.GetPhysProp(ppProperty.ppSATURATION_PRESSURE, 40, NotGiven, 0, 1, ref unit);
        Assert.InRange(p0, 2e5f, 4e5f);
        Assert.True(p40 > 3 * p0);

        Assert.Equal(ppFluidState.ppSubcooledLiquid, calc.GetFluidState(0, 5e5f));
        Assert.Equal(ppFluidState.ppSuperheatedVapor, calc.GetFluidState(40, 5e5f));

        // All four arguments are passed by ref, so the second call takes whatever the first left
        // in p, x and side; only t is set again.
        float t = 0, p = 5e5f, x = NotGiven;
        short side = 1;
        CPhysPropResult liquid = calc.GetAllPhysProp(ref t, ref p, ref x, ref side);
        t = 40;
        CPhysPropResult vapour = calc.GetAllPhysProp(ref t, ref p, ref x, ref side);
        Assert.InRange(liquid.get_DensityLiquid(), 1000, 1500);
        Assert.Equal(-1e35f, liquid.get_DensityVapor());
        Assert.InRange(vapour.get_DensityVapor(), 5, 50);
        Assert.Equal(-1e35f, vapour.get_DensityLiquid());
        Assert.True(vapour.get_EnthalpyVapor() - liquid.get_EnthalpyLiquid() > 150e3);
        Assert.Equal(102.03f, liquid.get_MolecularWeight(), 0.01f);
    }

    [Fact]
    public void TwoPhaseSpeedOfSoundGivesNoValueLikeTheOtherTransportProperties()
    {
        const int R515B = 5158;
        var calc = Calculator(R515B);
        string unit = "";
        // -19 C at 1.01325 bar lies inside R515B's glide; the library has no two-phase sound speed.
        double t = -19, p = 101325, x = NotGiven, conc = 0;
        // PhysPropDirect takes the property as a number. Inside the glide, its liquid speed of
        // sound must equal the liquid conductivity that GetPhysProp returns in the same state.
        int fluid = R515B, liquidSpeedOfSound = 26;

        Assert.InRange(calc.GetPhysProp(ppProperty.ppQUALITY, t, p, x, 1, ref unit), 0.01f, 0.99f);
        float conductivity = calc.GetPhysProp(ppProperty.ppTHERMAL_CONDUCTIVITY_LIQUID, t, p, x, 1, ref unit);
        Assert.Equal(conductivity, (float)calc.PhysPropDirect(ref t, ref p, ref x, ref conc, ref fluid, ref liquidSpeedOfSound));
    }

    [Fact]
    public void UnknownFluidGivesTheFluidErrorCode()
    {
        var calc = Calculator(9999);
        string unit = "";

        Assert.Equal(-999996f, calc.GetPhysProp(ppProperty.ppDENSITY_LIQUID, 0, 5e5, NotGiven, 1, ref unit));
    }
}
