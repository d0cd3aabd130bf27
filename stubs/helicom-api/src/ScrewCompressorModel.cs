// Stand-in for the HELICOM performance server: a semi-empirical screw compressor model computed
// from the request alone. Suction pressure drop through the suction port, suction heating by the
// wall, swept mass flow less the leakage back through A_leak, isentropic compression to the
// built-in volume ratio followed by constant-volume compression to the discharge pressure,
// exhaust cooling by the wall, mechanical losses (constant, friction torque, load-dependent) and
// motor losses; the wall temperature closes the wall's heat balance with the ambient.

namespace HelicomApiStub;

/// <summary>A request the model cannot compute; answered with 400.</summary>
public class PerformanceException(string message) : Exception(message);

public static class ScrewCompressorModel
{
    private const double ZeroCelsiusK = 273.15;

    public static PerformanceResponse Compute(OperatingPointDto op, SemiEmpiricalParametersDto p)
    {
        var fluid = Refrigerant.Find(op.Fluid!)
                    ?? throw new PerformanceException($"Unknown fluid '{op.Fluid}'.");
        var tEvap = op.SuctionDewPointTemperatureC!.Value + ZeroCelsiusK;
        var tCond = op.DischargeDewPointTemperatureC!.Value + ZeroCelsiusK;
        var rpm = op.CompressorSpeedRpm!.Value;
        var tSu = tEvap + (op.SuctionSuperheatC ?? 0);
        var tAmb = op.AmbientTemperatureK ?? 293.15;
        double vs = p.V_s!.Value, beta = p.Beta!.Value, auSuN = p.AU_su_n!.Value, auExN = p.AU_ex_n!.Value;
        double auAmb = p.AU_amb!.Value, mDotN = p.mDotN!.Value, aLeak = p.A_leak!.Value, rvIn = p.rvIn!.Value;
        double alpha = p.Alpha!.Value, wLoss0 = p.W_dot_loss_0!.Value, cLoss = p.C_loss!.Value, eta = p.Eta!.Value;
        double dEx = p.dEx!.Value, motorKw = p.Motor ?? 0;

        if (tEvap >= tCond)
            throw new PerformanceException($"Suction dew point {tEvap - ZeroCelsiusK} °C is not below discharge dew point {tCond - ZeroCelsiusK} °C.");
        if (tCond >= fluid.CriticalTemperatureK)
            throw new PerformanceException($"Discharge dew point {tCond - ZeroCelsiusK} °C is at or above the critical temperature of {op.Fluid} ({fluid.CriticalTemperatureK - ZeroCelsiusK:F1} °C).");
        if (tEvap < 0.45 * fluid.CriticalTemperatureK)
            throw new PerformanceException($"Suction dew point {tEvap - ZeroCelsiusK} °C is below the range of the fluid model for {op.Fluid}.");
        if (op.SuctionSuperheatC < 0) throw new PerformanceException("suctionSuperheatC must not be negative.");
        if (rpm <= 0) throw new PerformanceException("compressorSpeedRpm must be positive.");
        if (vs <= 0) throw new PerformanceException("V_s must be positive.");
        if (rvIn < 1) throw new PerformanceException("rvIn must be at least 1.");
        if (eta <= 0 || eta > 1) throw new PerformanceException("Eta must lie in (0, 1].");
        if (mDotN <= 0) throw new PerformanceException("mDotN must be positive.");
        if (aLeak < 0 || dEx < 0 || auSuN < 0 || auExN < 0 || auAmb < 0)
            throw new PerformanceException("A_leak, dEx and the AU conductances must not be negative.");

        var pSu = fluid.SaturationPressure(tEvap);
        var pEx = fluid.SaturationPressure(tCond);
        var rhoSu = fluid.VapourDensity(tSu, pSu);
        var cp = fluid.CpVapour;
        var k = fluid.Kappa;
        var revPerS = rpm / 60.0;
        var exhaustPortArea = Math.PI * dEx * dEx / 4.0;
        // The suction port is taken larger than the exhaust port by the built-in volume ratio.
        var suctionPortArea = exhaustPortArea * rvIn;

        Cycle Evaluate(double tWall)
        {
            var c = new Cycle { TWall = tWall };
            var m = rhoSu * vs * revPerS;
            for (var i = 0; i < 100; i++)
            {
                c.DpSu = suctionPortArea > 0 ? Math.Min(0.5 * pSu, Sq(m / suctionPortArea) / (2 * rhoSu)) : 0;
                c.PSu1 = pSu - c.DpSu;
                var auSu = auSuN * Math.Pow(m / mDotN, beta);
                c.TSu1 = tSu + (1 - Math.Exp(-auSu / (m * cp))) * (tWall - tSu);
                c.RhoSu1 = fluid.VapourDensity(c.TSu1, c.PSu1);
                c.MIn = c.RhoSu1 * vs * revPerS;
                // Leakage from the discharge side back to suction: isentropic nozzle, choked below
                // the critical pressure ratio, upstream gas at the isentropic discharge temperature.
                var tUp = c.TSu1 * Math.Pow(pEx / c.PSu1, (k - 1) / k);
                var rhoUp = fluid.VapourDensity(tUp, pEx);
                var r = Math.Max(c.PSu1 / pEx, Math.Pow(2 / (k + 1), k / (k - 1)));
                c.MLeak = aLeak * Math.Sqrt(2 * rhoUp * pEx * k / (k - 1) * (Math.Pow(r, 2 / k) - Math.Pow(r, (k + 1) / k)));
                var mNew = c.MIn - c.MLeak;
                // No delivered flow: counted as a too hot wall, so the search moves to a cooler one.
                if (mNew <= 0) return new Cycle { TWall = tWall, WallBalance = double.NegativeInfinity };
                var converged = Math.Abs(mNew - m) < 1e-10 * c.MIn;
                m = 0.5 * (m + mNew);
                if (converged) break;
            }
            c.M = m;

            // Isentropic compression to the built-in volume ratio, then constant volume to the
            // discharge pressure plus the exhaust port pressure drop.
            c.PIn = c.PSu1 * Math.Pow(rvIn, k);
            c.RhoIn = c.RhoSu1 * rvIn;
            var tIn = c.TSu1 * Math.Pow(rvIn, k - 1);
            var dpEx = exhaustPortArea > 0 ? Sq(m / exhaustPortArea) / (2 * fluid.VapourDensity(tIn, pEx)) : 0;
            var pDis = pEx + dpEx;
            // Ideal-gas specific volume, as in the isentropic step, so that WIn >= WIdeal.
            c.WIn = cp * (tIn - c.TSu1) + (pDis - c.PIn) * fluid.GasConstant * tIn / c.PIn;
            c.WIdeal = cp * c.TSu1 * (Math.Pow(pDis / c.PSu1, (k - 1) / k) - 1);
            var tEx2 = c.TSu1 + c.WIn / cp;
            var auEx = auExN * Math.Pow(m / mDotN, beta);
            c.TEx = tEx2 - (1 - Math.Exp(-auEx / (m * cp))) * (tEx2 - tWall);

            c.Friction = cLoss * 2 * Math.PI * revPerS;
            c.Bearings = alpha * c.MIn * c.WIn;
            // Heat into the wall (mechanical losses, exhaust gas) less heat out (suction gas, ambient).
            c.WallBalance = c.Friction + wLoss0 + c.Bearings + m * cp * (tEx2 - c.TEx)
                            - m * cp * (c.TSu1 - tSu) - auAmb * (tWall - tAmb);
            return c;
        }

        // The wall balance falls as the wall gets hotter: bisect for its zero.
        double lo = Math.Min(tSu, tAmb) - 1, hi = 900;
        for (var i = 0; i < 80; i++)
        {
            var mid = 0.5 * (lo + hi);
            if (Evaluate(mid).WallBalance > 0) lo = mid; else hi = mid;
        }
        var cycle = Evaluate(0.5 * (lo + hi));
        if (cycle.M <= 0)
            throw new PerformanceException("The leakage through A_leak exceeds the displaced mass flow.");

        var internalPower = cycle.MIn * cycle.WIn;
        var shaftPower = internalPower + wLoss0 + cycle.Friction + cycle.Bearings;
        // Motor losses: a fixed (iron) part and a part growing with the square of the load.
        var nominalShaftPower = motorKw > 0 ? motorKw * 1000.0 : shaftPower;
        var motorLoss = nominalShaftPower * (1 / eta - 1) * (0.35 + 0.65 * Sq(shaftPower / nominalShaftPower));
        var power = shaftPower + motorLoss;
        var outletEnthalpy = fluid.VapourEnthalpy(cycle.TEx);

        return new PerformanceResponse
        {
            MassFlowKgPerS = cycle.M,
            PowerConsumptionW = power,
            OutletPressurePa = pEx,
            OutletTemperatureK = cycle.TEx,
            OutletEnthalpyJPerKg = outletEnthalpy,
            WallTemperatureK = cycle.TWall,
            CompressorSpeedRpm = rpm,
            IsentropicEfficiency = cycle.M * cp * tSu * (Math.Pow(pEx / pSu, (k - 1) / k) - 1) / power,
            VolumetricEfficiency = cycle.M / (rhoSu * vs * revPerS),
            CondenserHeatFlowW = cycle.M * (outletEnthalpy - fluid.SaturatedLiquidEnthalpy(tCond)),
            Diagnostics = new Diagnostics
            {
                SuctionPressureDropPa = cycle.DpSu,
                InternalDischargePressurePa = cycle.PIn,
                SuctionDensityKgPerM3 = rhoSu,
                CompressionChamberDensityKgPerM3 = cycle.RhoIn,
            },
            LossBreakdown = new LossBreakdown
            {
                FrictionW = cycle.Friction,
                ConstantW = wLoss0,
                BearingsW = cycle.Bearings,
                MotorW = motorLoss,
                CompressionW = cycle.MIn * (cycle.WIn - cycle.WIdeal),
                DisplacementW = cycle.MLeak * cycle.WIn,
            },
        };
    }

    private static double Sq(double x) => x * x;

    private sealed class Cycle
    {
        public double TWall, DpSu, PSu1, TSu1, RhoSu1, MIn, MLeak, M, PIn, RhoIn, WIn, WIdeal, TEx;
        public double Friction, Bearings, WallBalance;
    }
}
