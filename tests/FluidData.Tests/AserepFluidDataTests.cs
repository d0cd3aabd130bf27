/*
 * Exercises AserepFluidData for the pure R134a and the zeotropic blend R407C: saturation pressures
 * and temperatures, enthalpies, interpolation by quality, and the state functions that
 * RefrigerantPoint uses. Each instance must get Initialize with a refrigerant before any property
 * call, which For does. Native errors come out of the property calls as AserepBaseException with a
 * code.
 */
using Tordalio.FluidData;
using Tordalio.FluidData.Exceptions;
using Tordalio.FluidData.RefrigerantPoint;

namespace FluidData.Tests;

/// <summary>
/// AserepFluidData on the ASEREP stand-in (stubs/aserep), built the way 008_api's Program.cs
/// builds it. Units: K, Pa, m3/kg, J/kg, J/(kg K).
/// </summary>
public class AserepFluidDataTests
{
    /// <summary>
    /// For an unknown refrigerant such as R999 this still returns; the last test expects the error
    /// only from the first property call.
    /// </summary>
    private static AserepFluidData For(string refrigerant)
    {
        var fluidData = new AserepFluidData("FluidData");
        fluidData.Initialize(refrigerant);
        return fluidData;
    }

    [Fact]
    public void SaturationAndEnthalpiesFollowTheState()
    {
        var fluidData = For("R134a");

        // The pressures at -10 °C and 40 °C; T_D_p must turn the first one back into 263.15 K to
        // six decimals.
        double pEvaporating = fluidData.p_D_T(263.15);
        double pCondensing = fluidData.p_D_T(313.15);

        Assert.True(pCondensing > 2 * pEvaporating);
        Assert.Equal(263.15, fluidData.T_D_p(pEvaporating), 6);
        // At -10 °C, h_D_T must exceed h_B_T by more than 100000 J/kg.
        Assert.True(fluidData.h_D_T(263.15) > fluidData.h_B_T(263.15) + 100000);
        Assert.True(fluidData.h_B_T(313.15) > fluidData.h_B_T(263.15));
        // h_Tx at x = 0.5 must be the mean of h_B_T and h_D_T, so it interpolates linearly between
        // them.
        Assert.Equal(0.5 * (fluidData.h_B_T(263.15) + fluidData.h_D_T(263.15)), fluidData.h_Tx(263.15, 0.5), 6);
    }

    [Fact]
    public void ZeotropicBlendHasAGlide()
    {
        var fluidData = For("R407C");
        double pressure = fluidData.p_D_T(273.15);

        // For the blend, p_B_T at 0 °C lies above p_D_T, and at that one pressure T_D_p exceeds
        // T_B_p by more than 3 K; T_px at 0.5 must be their midpoint.
        Assert.True(fluidData.p_B_T(273.15) > pressure);
        Assert.True(fluidData.T_D_p(pressure) - fluidData.T_B_p(pressure) > 3);
        Assert.Equal(fluidData.T_B_p(pressure) + 0.5 * (fluidData.T_D_p(pressure) - fluidData.T_B_p(pressure)), fluidData.T_px(pressure, 0.5), 6);
    }

    [Fact]
    public void TwoPhaseEnthalpyOfABlendFollowsTheVolume()
    {
        var fluidData = For("R407C");
        var functions = new TwoPhaseFluidFunctions(fluidData);
        // The volume halfway between v_B_T and v_D_T must give back the enthalpy halfway between
        // h_B_T and h_D_T, to three decimals.
        double volume = 0.5 * (fluidData.v_B_T(273.15) + fluidData.v_D_T(273.15));

        Assert.Equal(0.5 * (fluidData.h_B_T(273.15) + fluidData.h_D_T(273.15)), functions.GetEnthalpyByTemperatureAndSpecificVolume(273.15, volume), 3);
    }

    [Fact]
    public void VapourPointIsCompressedAlongItsEntropy()
    {
        var fluidData = For("R134a");
        var suction = new RefrigerantPoint(new VaporFluidFunctions(fluidData));
        var discharge = new RefrigerantPoint(new VaporFluidFunctions(fluidData));
        double pEvaporating = fluidData.p_D_T(263.15);
        double pCondensing = fluidData.p_D_T(313.15);

        // 10 K above 263.15 K gives 273.15 K; the discharge point at the higher pressure keeps the
        // suction entropy, so it must be hotter, richer in enthalpy and smaller in volume.
        suction.UpdateByPressureAndSuperheating(pEvaporating, 10);
        discharge.UpdateByPressureAndEntropy(pCondensing, suction.Entropy);

        Assert.Equal(273.15, suction.Temperature, 6);
        Assert.True(suction.Enthalpy > fluidData.h_D_T(263.15));
        Assert.True(discharge.Temperature > 313.15);
        Assert.True(discharge.Enthalpy > suction.Enthalpy);
        Assert.True(discharge.Volume < suction.Volume);
    }

    [Theory]
    [InlineData("R999", 273.15, -5)]   // no fluid file: fluid-file error
    [InlineData("R134a", 500.0, -4)]   // above the critical temperature: calculation error
    public void NativeErrorsBecomeAserepExceptions(string refrigerant, double temperature, int errorCode)
    {
        var fluidData = For(refrigerant);

        var exception = Assert.ThrowsAny<AserepBaseException>(() => fluidData.p_D_T(temperature));

        Assert.Equal(errorCode, exception.ErrorCode);
    }
}
