/*
 * Computes an expansion coefficient for a named fluid. CalcProp first normalizes the inputs, and
 * if it reports an error the method returns the trimmed message text. Otherwise it picks a
 * CASRDecl routine by the input code and passes the raw double and status through CheckASRPoutput
 * to build the returned value. For the pressure-based codes, a volume is computed from temperature
 * and pressure first and then fed to the matching temperature-volume routine.
 */
using System;
using Microsoft.Win32;

//!  CPhysPropCalculator Class.
namespace SolroVik
{
    public partial class CPhysPropCalculator
    {
        private object ExpCoeff(string FluidName, string InpCode, string Units = "", 
            dynamic Prop1 = null, dynamic Prop2 = null, double Prop3 = -1e+35)
        {
            double OUTVALU = -1e+35;
            double OUTVAL2 = -1e+35;

            dynamic OUTVAL = null;
            dynamic OUTVA2 = null;
            // The status stays -999 when no input code matches, so the final check still receives
            // a status.
            int ioderr = -999;
            int ioderr2 = -999;
            // CalcProp may rewrite this by ref, and the dispatch below compares the rewritten
            // code, ignoring case.
            string InpCodeLower = InpCode;

            // Check Input arguments and setup as per standard format
            CalcProp(FluidName, InpCode, ref InpCodeLower, Units, ref Prop1, ref Prop2, Prop3);

            // Uses the class's shared ierr field; on failure the result is the herr text rather
            // than a number.
            if (CheckCalcPropError(OUTVAL, ierr) == true)
            {
                return Trim2(herr);
            }

            // Call subroutines to calculate properties
            if (string.Equals(InpCodeLower, "B_T", StringComparison.OrdinalIgnoreCase))
            {
                ioderr = CASRDecl.ka_B_T(FluidName, Prop1, ref OUTVALU);
            }
            else if (string.Equals(InpCodeLower , "D_T", StringComparison.OrdinalIgnoreCase))
            {
                ioderr = CASRDecl.ka_D_T(FluidName, Prop1, ref OUTVALU);
            }
            else if (string.Equals(InpCodeLower , "C_T", StringComparison.OrdinalIgnoreCase))
            {
                ioderr = CASRDecl.ka_C_T(FluidName, Prop1, ref OUTVALU);
            }
            else if (string.Equals(InpCodeLower, "V_TV", StringComparison.OrdinalIgnoreCase))
            {
                ioderr = CASRDecl.ka_V_Tv(FluidName, Prop1, Prop2, ref OUTVALU);
            }
            else if (string.Equals(InpCodeLower , "V_TP", StringComparison.OrdinalIgnoreCase))
            {
                // If the volume step fails, ka_V_Tv is skipped, so the final check gets a status
                // of -999 and the initial output value.
                ioderr2 = CASRDecl.v_V_Tp(FluidName, Prop1, Prop2, ref OUTVAL2);
                // Check for errors
                if (CheckASRPoutput(ref OUTVA2, OUTVAL2, ioderr2))
                {
                    ioderr = CASRDecl.ka_V_Tv(FluidName, Prop1, OUTVA2, ref OUTVALU);
                }
            }
            else if (string.Equals(InpCodeLower , "L_TV", StringComparison.OrdinalIgnoreCase))
            {
                ioderr = CASRDecl.ka_L_Tv(FluidName, Prop1, Prop2, ref OUTVALU);
            }
            else if (string.Equals(InpCodeLower, "L_TP", StringComparison.OrdinalIgnoreCase))
            {
                ioderr2 = CASRDecl.v_L_Tp(FluidName, Prop1, Prop2, ref OUTVAL2);

                // Check for errors
                if (CheckASRPoutput(ref OUTVA2, OUTVAL2, ioderr2))
                {
                    ioderr = CASRDecl.ka_L_Tv(FluidName, Prop1, OUTVA2, ref OUTVALU);
                }
                else
                {
                    // Unlike V_TP, a failed volume step here falls back to the temperature-only
                    // B_T routine.
                    ioderr = CASRDecl.ka_B_T(FluidName, Prop1, ref OUTVALU);
                }
            }
            // Check if calculation was performed correctly
            CheckASRPoutput(ref OUTVAL, OUTVALU, ioderr);

            // OUTVAL was set by ref in the final CheckASRPoutput call.
            return OUTVAL;
        }
    }
}
