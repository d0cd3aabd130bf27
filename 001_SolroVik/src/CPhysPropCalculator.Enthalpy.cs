/*
 * Computes a fluid's enthalpy by normalising the input code through CalcProp and then calling one
 * CASRDecl h_ routine chosen by that code. For V_TP and L_TP it first calls a v_ routine with
 * temperature and pressure, then passes that intermediate value to the matching h_ routine that
 * takes a vapor fraction. CheckASRPoutput then checks each result and its error code, and
 * ConvertUnits converts a valid result to the requested units.
 */
using System;

namespace SolroVik
{
    public partial class CPhysPropCalculator
    {
        dynamic Enthalpy(string FluidName, string InpCode, string Units = "", dynamic Prop1 = null, dynamic Prop2 = null, double Prop3 = -1.0e35)
        {
            // TempLast receives the enthalpy from every h_ call despite its name, and -1.0e35 is
            // the same sentinel used as Prop3's default.
            double TempLast = -1.0e35;
            double HLast = -1.0e35;
            dynamic prop_outp = null;
            dynamic InpSpec = null;
            // If InpCodeC matches no branch, ierr stays -999 and TempLast stays -1.0e35, and these
            // unchanged values go to the final CheckASRPoutput call.
            int ierr = -999;
            int HierrC = -999;
            string InpCodeC = InpCode;
            // Prop1, Prop2 and InpCodeC are passed by reference, so CalcProp can rewrite them, and
            // the branches below test InpCodeC rather than the caller's InpCode.
            CalcProp(FluidName, InpCode, ref InpCodeC, Units, ref Prop1, ref Prop2, Prop3);
            // This check uses the instance field ierr and the field herr, not the local ierr
            // declared above.
            if (CheckCalcPropError(prop_outp, this.ierr) == true)
            {
                return Trim2(herr);
            }
            else if (String.Equals(InpCodeC, "B_T", StringComparison.OrdinalIgnoreCase))
            {
                // Prop1 = temperature
                ierr = CASRDecl.h_B_T(FluidName, Prop1, ref TempLast);
            }
            else if (String.Equals(InpCodeC, "D_T", StringComparison.OrdinalIgnoreCase))
            {
                // Prop1 = temperature
                ierr = CASRDecl.h_D_T(FluidName, Prop1, ref TempLast);
            }
            else if (String.Equals(InpCodeC, "C_T", StringComparison.OrdinalIgnoreCase))
            {
                // Prop1 = temperature
                ierr = CASRDecl.h_C_T(FluidName, Prop1, ref TempLast);
            }
            else if (String.Equals(InpCodeC, "TX", StringComparison.OrdinalIgnoreCase))
            {
                // Prop1 = temperature
                // Prop2 = mass fraction/quality
                ierr = CASRDecl.h_Tx(FluidName, Prop1, Prop2, ref TempLast);
            }
            else if (String.Equals(InpCodeC, "PX", StringComparison.OrdinalIgnoreCase))
            {
                // Prop1 = pressure
                // Prop2 = quality
                ierr = CASRDecl.h_px(FluidName, Prop1, Prop2, ref TempLast);
            }
            else if (String.Equals(InpCodeC, "V_TV", StringComparison.OrdinalIgnoreCase))
            {
                // Prop1 = temperature
                // Prop2 = vapor fraction
                ierr = CASRDecl.h_V_Tv(FluidName, Prop1, Prop2, ref TempLast);
            }
            else if (String.Equals(InpCodeC, "V_TP", StringComparison.OrdinalIgnoreCase))
            {
                // Prop1 = temperature
                // Prop2 = pressure
                HierrC = CASRDecl.v_V_Tp(FluidName, Prop1, Prop2, ref HLast);

                // check for error in v_V_Tp and return if found
                if (CheckASRPoutput(ref InpSpec, HLast, HierrC))
                {
                    // InpSpec holds the value that CheckASRPoutput took from v_V_Tp, and it
                    // replaces Prop2 as the second input to h_V_Tv.
                    ierr = CASRDecl.h_V_Tv(FluidName, Prop1, InpSpec, ref TempLast);
                }
            }
            else if (String.Equals(InpCodeC, "L_TV", StringComparison.OrdinalIgnoreCase))
            {
                // Prop1 = temperature
                // Prop2 = vapor fraction
                ierr = CASRDecl.h_L_Tv(FluidName, Prop1, Prop2, ref TempLast);
            }
            else if (String.Equals(InpCodeC, "L_TP", StringComparison.OrdinalIgnoreCase))
            {
                // Prop1 = temperature
                // Prop2 = pressure
                HierrC = CASRDecl.v_L_Tp(FluidName, Prop1, Prop2, ref HLast);

                // check for error in v_L_Tp and return if found
                if (CheckASRPoutput(ref InpSpec, HLast, HierrC))
                {
                    ierr = CASRDecl.h_L_Tv(FluidName, Prop1, InpSpec, ref TempLast);
                }
                else
                {  // sometimes the liquid density is incalculable but the liquid enthalpy can still be calculated so...
                    // This fallback uses temperature only, so Prop2 plays no part in it.
                    ierr = CASRDecl.h_B_T(FluidName, Prop1, ref TempLast);
                }
            }


            // check for an error
            if (CheckASRPoutput(ref prop_outp, TempLast, ierr))
            {
                // Units are converted only after a successful check.
                prop_outp = ConvertUnits("-H", Units, FluidName, prop_outp, 0);
            }

            // Because the method returns dynamic, a caller may get either this value or the
            // trimmed herr text returned earlier.
            return prop_outp;
        }
    }
}
