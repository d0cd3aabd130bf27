/*
 * Computes a fluid's density for a named input code by first letting CalcProp normalise the code
 * and inputs, then calling the matching CASRDecl routine to fill a specific volume. The result is
 * inverted to a density, passed through CheckASRPoutput with the routine's status, and converted
 * to the requested units. Errors reported after CalcProp are returned as trimmed message text
 * instead of a number.
 */
using System;
using Microsoft.CSharp;


namespace SolroVik {
    public partial class CPhysPropCalculator{
        private object Density(string FluidName, string InpCode, string Units = "", dynamic Prop1 = null, dynamic Prop2 = null, double Prop3 = -1e35)
        {
            dynamic Density_rg = null;
            double SpecVol = -1e35;
            // Stays -999 when no input code matches, so CheckASRPoutput then receives that value
            // as the status.
            int n = -999;
            string Inp = InpCode;
            // CalcProp can rewrite Inp, Prop1 and Prop2 by reference, so the branches below test
            // Inp rather than the caller's InpCode.
            CalcProp(FluidName, InpCode, ref Inp, Units, ref Prop1, ref Prop2, Prop3);

            // An error found here short-circuits everything, so no CASRDecl routine runs.
            if (CheckCalcPropError(Density_rg, ierr) == true)
            {
                return Trim2(herr);
            }
            else if (string.Equals(Inp, "B_T", StringComparison.OrdinalIgnoreCase))
            {
                n = CASRDecl.v_B_T(FluidName, Prop1, ref SpecVol);
            }
            else if (string.Equals(Inp, "D_T", StringComparison.OrdinalIgnoreCase))
            {
                n = CASRDecl.v_D_T(FluidName, Prop1, ref SpecVol);
            }
            else if (string.Equals(Inp, "TX",  StringComparison.OrdinalIgnoreCase))
            {
                n = CASRDecl.v_Tx(FluidName, Prop1, Prop2, ref SpecVol);
            }
            else if (string.Equals(Inp, "PX",  StringComparison.OrdinalIgnoreCase))
            {
                n = CASRDecl.v_px(FluidName, Prop1, Prop2, ref SpecVol);
            }
            else if (string.Equals(Inp, "V_TP",  StringComparison.OrdinalIgnoreCase))
            {
                n = CASRDecl.v_V_Tp(FluidName, Prop1, Prop2, ref SpecVol);
            }
            else if (string.Equals(Inp, "L_TP", StringComparison.OrdinalIgnoreCase))
            {
                n = CASRDecl.v_L_Tp(FluidName, Prop1, Prop2, ref SpecVol);
                // A nonzero status from v_L_Tp triggers a second attempt through v_B_T using Prop1
                // only, and that call's status replaces the first.
                if (n != 0)
                {
                    n = CASRDecl.v_B_T(FluidName, Prop1, ref SpecVol);
                }
            }
            else if (string.Equals(Inp, "CRIT",  StringComparison.OrdinalIgnoreCase))
            {
                n = CASRDecl.v_crit(FluidName, ref SpecVol);
            }
            else if (string.Equals(Inp, "MIN", StringComparison.OrdinalIgnoreCase))
            {
                n = CASRDecl.vmin(FluidName, ref SpecVol);
            }
            else if (string.Equals(Inp, "MAX", StringComparison.OrdinalIgnoreCase))
            {
                n = CASRDecl.vmax(FluidName, ref SpecVol);
            }

            // The routine fills a specific volume, so density is its reciprocal; the -1e35
            // sentinel in SpecVol turns into a tiny negative value rather than a division fault if no
            // branch ran.
            if (CheckASRPoutput(ref Density_rg, 1d / SpecVol, n))
            {
                // Runs only when CheckASRPoutput accepts the status and stores the density; "-D"
                // is passed as the conversion's quantity code.
                Density_rg = ConvertUnits("-D", Units, FluidName, Density_rg, 0);
            }

            return Density_rg;
        }

    }
}
