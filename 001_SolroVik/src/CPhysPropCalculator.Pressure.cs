/*
 * Computes a fluid's pressure through CASRDecl calls and returns it in the caller's units, or
 * returns an error text. Both methods first run CalcProp, which sets the shared ierr and herr
 * fields that are checked before any pressure call. PressCrit always asks for the critical
 * pressure, while Pressure picks a CASRDecl call from the input code. The raw result and return
 * code then pass through CheckASRPoutput, and only a passing value goes to ConvertUnits under the
 * "-P" tag.
 */
using System;

namespace SolroVik
{
    public partial class CPhysPropCalculator
    {
        private object PressCrit(string FluidName, string InpCode, string Units = "", object Prop1 = null, object Prop2 = null, double Prop3 = -1e+35)
        {
            double P = -1e+35;
            dynamic ReturnVal = null;
            int retcode = -999;

            // It doesn't matter what the input code was, return the critical pressure
            string InpCode2 = InpCode;
            CalcProp(FluidName, InpCode, ref InpCode2, Units, ref Prop1, ref Prop2, Prop3);

            // ierr values 0 and 1 are let through. Any other value returns the trimmed herr text
            // as the result instead of a number.
            if (ierr != 0 && ierr != 1)
            {
                ReturnVal = Trim2(herr);
                return ReturnVal;
            }

            retcode = CASRDecl.p_crit(FluidName, ref P);
            if (CheckASRPoutput(ref ReturnVal, P, retcode))
                ReturnVal = ConvertUnits("-P", Units, FluidName, ReturnVal, 0);

            return ReturnVal;
        }
        private object Pressure(string FluidName, string InpCode, string Units = "", dynamic Prop1 = null, dynamic Prop2 = null, double Prop3 = -1e+35)
        {
            double P = -1e+35;
            dynamic ReturnVal = null;
            int retcode = -999;

            string InpCode2 = InpCode;
            // CalcProp can rewrite InpCode2, Prop1 and Prop2 by reference, so the switch below
            // acts on the rewritten code and values, not on the caller's InpCode.
            CalcProp(FluidName, InpCode, ref InpCode2, Units, ref Prop1, ref Prop2, Prop3);

            if (CheckCalcPropError(ReturnVal, ierr) == true)
                return Trim2(herr);

            // Matching ignores case. A null or unlisted code hits no case, which leaves retcode at
            // -999 and P at -1e+35 for CheckASRPoutput to judge.
            switch (InpCode2?.ToUpperInvariant())
            {
                case "B_T":
                    retcode = CASRDecl.p_B_T(FluidName, Prop1, ref P);
                    break;
                case "D_T":
                    retcode = CASRDecl.p_D_T(FluidName, Prop1, ref P);
                    break;
                case "C_T":
                    retcode = CASRDecl.p_C_T(FluidName, Prop1, ref P);
                    break;
                case "L_TV":
                    retcode = CASRDecl.p_L_Tv(FluidName, Prop1, Prop2, ref P);
                    break;
                case "V_TV":
                    retcode = CASRDecl.p_V_Tv(FluidName, Prop1, Prop2, ref P);
                    break;
                case "TX":
                    retcode = CASRDecl.p_Tx(FluidName, Prop1, Prop2, ref P);
                    break;
                case "CRIT":
                    retcode = CASRDecl.p_crit(FluidName, ref P);
                    break;
                case "MIN":
                    retcode = CASRDecl.pmin(FluidName, ref P);
                    break;
                case "MAX":
                    retcode = CASRDecl.pmax(FluidName, ref P);
                    break;
            }

            // Units are converted only when CheckASRPoutput returns true. Otherwise ReturnVal is
            // returned as CheckASRPoutput left it.
            if (CheckASRPoutput(ref ReturnVal, P, retcode))
                ReturnVal = ConvertUnits("-P", Units, FluidName, ReturnVal, 0);

            return ReturnVal;
        }
    }
}
