/*
 * Computes an entropy value for a named fluid from an input code and up to three input values.
 * CalcProp first normalises the code and inputs, and any error it reports is returned as text.
 * Otherwise the normalised code picks one CASRDecl routine. The result then passes through
 * CheckASRPoutput and is unit-converted.
 */
using System;

namespace SolroVik {
    public partial class CPhysPropCalculator {
        private object Entropy(string FluidName, string InpCode, string Units = "", dynamic Prop1 = null, dynamic Prop2 = null, double Prop3 = -1E+35) {
            // -1E+35 is the sentinel for "not yet computed", matching the Prop3 default.
            double Prop = -1E+35;
            double h = -1E+35;
            dynamic EntropyOut = null;
            dynamic Tvl = null;
            int err = -999;
            int err1 = -999;
            string str = InpCode;
            // str, Prop1 and Prop2 are passed by ref, so the branch below dispatches on the code
            // and values as CalcProp left them.
            CalcProp(FluidName, InpCode, ref str, Units, ref Prop1, ref Prop2, Prop3);
            if (CheckCalcPropError(EntropyOut, ierr) == true)
                return Trim2(herr);
            // Matching ignores case. A code with no branch leaves err at -999 and Prop at the
            // sentinel for the final check.
            if (string.Equals(str, "B_T", StringComparison.OrdinalIgnoreCase))
                err = (int)CASRDecl.s_B_T(FluidName, Prop1, ref Prop);
            else if (string.Equals(str, "D_T", StringComparison.OrdinalIgnoreCase))
                err = (int)CASRDecl.s_D_T(FluidName, Prop1, ref Prop);
            else if (string.Equals(str, "C_T", StringComparison.OrdinalIgnoreCase))
                err = (int)CASRDecl.s_C_T(FluidName, Prop1, ref Prop);
            else if (string.Equals(str, "TX", StringComparison.OrdinalIgnoreCase))
                err = (int)CASRDecl.s_Tx(FluidName, Prop1, Prop2, ref Prop);
            else if (string.Equals(str, "PX", StringComparison.OrdinalIgnoreCase))
                err = (int)CASRDecl.s_px(FluidName, Prop1, Prop2, ref Prop);
            else if (string.Equals(str, "V_TV", StringComparison.OrdinalIgnoreCase))
                err = (int)CASRDecl.s_V_Tv(FluidName, Prop1, Prop2, ref Prop);
            else if (string.Equals(str, "V_TP", StringComparison.OrdinalIgnoreCase))
            {
                // Computes an intermediate h first. Tvl is used as the second input only if
                // CheckASRPoutput accepts h; otherwise err stays -999.
                err1 = (int)CASRDecl.v_V_Tp(FluidName, Prop1, Prop2, ref h);
                if (CheckASRPoutput(ref Tvl, h, err1))
                    err = (int)CASRDecl.s_V_Tv(FluidName, Prop1, Tvl, ref Prop);
            }
            else if (string.Equals(str, "L_TV", StringComparison.OrdinalIgnoreCase))
                err = (int)CASRDecl.s_L_Tv(FluidName, Prop1, Prop2, ref Prop);
            else if (string.Equals(str, "L_TP", StringComparison.OrdinalIgnoreCase))
            {
                err1 = (int)CASRDecl.v_L_Tp(FluidName, Prop1, Prop2, ref h);
                // Unlike V_TP, a rejected intermediate here falls back to s_B_T using Prop1 alone.
                if (CheckASRPoutput(ref Tvl, h, err1))
                    err = (int)CASRDecl.s_L_Tv(FluidName, Prop1, Tvl, ref Prop);
                else
                    err = (int)CASRDecl.s_B_T(FluidName, Prop1, ref Prop);
            }
            // Units are converted only when the check accepts Prop and err; otherwise EntropyOut
            // is returned as the check left it.
            if (CheckASRPoutput(ref EntropyOut, Prop, err))
                EntropyOut = ConvertUnits("-S", Units, FluidName, EntropyOut, 0);
            return EntropyOut;
        }
    }
}
