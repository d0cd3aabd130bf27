// Stand-in for the HELICOM performance server: a plain refrigerant model. Saturation pressure
// from the Lee-Kesler corresponding-states equation (critical point and acentric factor of each
// fluid), vapour density from the truncated virial equation (Pitzer/Abbott), enthalpy of
// vaporization from Clausius-Clapeyron, vapour as an ideal gas of constant cp and liquid of
// constant cp. Enthalpies use the IIR reference (200 kJ/kg for saturated liquid at 0 °C).

namespace HelicomApiStub;

public sealed class Refrigerant
{
    private const double UniversalGasConstant = 8.314462618; // J/(mol·K)
    private const double ReferenceTemperatureK = 273.15;
    private const double ReferenceLiquidEnthalpy = 200000.0; // J/kg

    // Keyed by the names HelicomRefrigerantMapper sends (CoolProp style), case-insensitively.
    // Values: molar mass [kg/mol], Tc [K], pc [Pa], acentric factor, vapour cp [J/(kg·K)], liquid cp [J/(kg·K)].
    private static readonly Dictionary<string, Refrigerant> Fluids = new(StringComparer.OrdinalIgnoreCase)
    {
        ["R134a"] = new(0.10203, 374.21, 4.0593e6, 0.3268, 850, 1420),
        ["R1234ZE(E)"] = new(0.11404, 382.51, 3.6349e6, 0.3130, 880, 1380),
        ["R1234yf"] = new(0.11404, 367.85, 3.3822e6, 0.2760, 890, 1370),
        ["R513A"] = new(0.10840, 368.06, 3.7660e6, 0.3000, 870, 1390),
        ["R450A"] = new(0.10870, 377.55, 3.8200e6, 0.3200, 870, 1400),
        ["R515B"] = new(0.11750, 381.85, 3.5800e6, 0.3200, 880, 1380),
        ["R1233zd(E)"] = new(0.13050, 438.75, 3.6237e6, 0.3050, 800, 1250),
        ["R404A"] = new(0.09760, 345.27, 3.7350e6, 0.2930, 870, 1500),
        ["R507A"] = new(0.09886, 343.77, 3.7050e6, 0.2860, 870, 1500),
        ["R407C"] = new(0.08620, 359.35, 4.6320e6, 0.3630, 830, 1530),
        ["R410A"] = new(0.07258, 344.49, 4.9010e6, 0.2960, 830, 1700),
        ["R22"] = new(0.08647, 369.30, 4.9900e6, 0.2210, 650, 1240),
        ["R32"] = new(0.05202, 351.26, 5.7820e6, 0.2769, 820, 1800),
        ["R717"] = new(0.01703, 405.40, 11.333e6, 0.2560, 2150, 4700),
        ["R290"] = new(0.04410, 369.89, 4.2512e6, 0.1521, 1680, 2600),
        ["R1270"] = new(0.04208, 364.21, 4.5550e6, 0.1460, 1530, 2500),
        ["R600a"] = new(0.05812, 407.81, 3.6290e6, 0.1840, 1670, 2400),
        ["CO2"] = new(0.04401, 304.13, 7.3773e6, 0.2239, 850, 2500),
    };

    private Refrigerant(double molarMass, double tc, double pc, double omega, double cpVapour, double cpLiquid)
    {
        GasConstant = UniversalGasConstant / molarMass;
        CriticalTemperatureK = tc;
        CriticalPressurePa = pc;
        Omega = omega;
        CpVapour = cpVapour;
        CpLiquid = cpLiquid;
    }

    public double GasConstant { get; }
    public double CriticalTemperatureK { get; }
    public double CriticalPressurePa { get; }
    public double Omega { get; }
    public double CpVapour { get; }
    public double CpLiquid { get; }

    /// <summary>Isentropic exponent of the ideal-gas vapour.</summary>
    public double Kappa => CpVapour / (CpVapour - GasConstant);

    public static Refrigerant? Find(string name)
        => Fluids.GetValueOrDefault(name == "R744" ? "CO2" : name);

    /// <summary>Lee-Kesler saturation pressure [Pa].</summary>
    public double SaturationPressure(double temperatureK)
    {
        var tr = temperatureK / CriticalTemperatureK;
        var f0 = 5.92714 - 6.09648 / tr - 1.28862 * Math.Log(tr) + 0.169347 * Math.Pow(tr, 6);
        var f1 = 15.2518 - 15.6875 / tr - 13.4721 * Math.Log(tr) + 0.43577 * Math.Pow(tr, 6);
        return CriticalPressurePa * Math.Exp(f0 + Omega * f1);
    }

    /// <summary>Enthalpy of vaporization [J/kg]: Clausius-Clapeyron with Haggenmacher's ΔZ.</summary>
    public double VaporizationEnthalpy(double temperatureK)
    {
        var tr = temperatureK / CriticalTemperatureK;
        var dLnPrDTr = 6.09648 / (tr * tr) - 1.28862 / tr + 6 * 0.169347 * Math.Pow(tr, 5)
                       + Omega * (15.6875 / (tr * tr) - 13.4721 / tr + 6 * 0.43577 * Math.Pow(tr, 5));
        var pr = SaturationPressure(temperatureK) / CriticalPressurePa;
        var deltaZ = Math.Sqrt(Math.Max(0.0, 1.0 - pr / (tr * tr * tr)));
        return GasConstant * temperatureK * temperatureK * dLnPrDTr / CriticalTemperatureK * deltaZ;
    }

    /// <summary>Vapour density [kg/m³] from Z = 1 + (B0 + ω·B1)·Pr/Tr.</summary>
    public double VapourDensity(double temperatureK, double pressurePa)
    {
        var tr = temperatureK / CriticalTemperatureK;
        var pr = pressurePa / CriticalPressurePa;
        var b0 = 0.083 - 0.422 / Math.Pow(tr, 1.6);
        var b1 = 0.139 - 0.172 / Math.Pow(tr, 4.2);
        var z = Math.Max(0.3, 1.0 + (b0 + Omega * b1) * pr / tr);
        return pressurePa / (z * GasConstant * temperatureK);
    }

    public double VapourEnthalpy(double temperatureK)
        => ReferenceLiquidEnthalpy + VaporizationEnthalpy(ReferenceTemperatureK)
           + CpVapour * (temperatureK - ReferenceTemperatureK);

    public double SaturatedLiquidEnthalpy(double temperatureK)
        => ReferenceLiquidEnthalpy + CpLiquid * (temperatureK - ReferenceTemperatureK);
}
