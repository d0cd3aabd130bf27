/*
 * Computes a viscosity for a named fluid. CalcProp first resolves the input code and values, then
 * the resolved code picks the matching CASRDecl viscosity routine. For the _TP codes, a v_ routine
 * runs first, and its checked output, passed back through vvalue2, feeds the _TV viscosity
 * routine. The result goes through CheckASRPoutput and, on success, through ConvertUnits with the
 * caller's Units.
 */
using System;
using SolroVik;
using CoolPropFluid;
using PhysPropD;

namespace SolroVik
{
    public partial class CPhysPropCalculator
    {
        // Viscosity
        private dynamic Viscosity(String FluidName, String InpCode, String Units = "", dynamic Prop1 = null, dynamic Prop2 = null, Double Prop3 = -1e+35)
        {
            Double mu1 = -1e+35;
            Double H = -1e+35;
            Object vvalue = null;
            dynamic vvalue2 = null;
            Int32 err = -999;
            Int32 iierr = -999;

            // INPC starts as the caller's code, but CalcProp may replace it by ref, and the
            // branches below match the replaced value case-insensitively.
            String INPC = InpCode;

            // Calculate Property
            CalcProp(FluidName, InpCode, ref INPC, Units, ref Prop1, ref Prop2, Prop3);

            // Returns early with the trimmed herr text whenever CheckCalcPropError reports true.
            if (CheckCalcPropError(vvalue, ierr) == true)
                return Trim2(herr);

            if (String.Equals(INPC, "B_T", StringComparison.OrdinalIgnoreCase))
            {
                err = CASRDecl.visc_B_T(FluidName, Prop1, ref mu1);
            }
            else if (String.Equals(INPC, "D_T", StringComparison.OrdinalIgnoreCase))
            {
                err = CASRDecl.visc_D_T(FluidName, Prop1, ref mu1);
            }
            else if (String.Equals(INPC, "C_T", StringComparison.OrdinalIgnoreCase))
            {
                err = CASRDecl.visc_C_T(FluidName, Prop1, ref mu1);
            }
            else if (String.Equals(INPC, "V_TV", StringComparison.OrdinalIgnoreCase))
            {
                err = CASRDecl.visc_V_Tv(FluidName, Prop1, Prop2, ref mu1);
            }
            else if (String.Equals(INPC, "V_TP", StringComparison.OrdinalIgnoreCase))
            {
                // H receives the v_V_Tp output, and visc_V_Tv runs only if CheckASRPoutput accepts
                // H and iierr.
                iierr = CASRDecl.v_V_Tp(FluidName, Prop1, Prop2, ref H);

                if (CheckASRPoutput(ref vvalue2, H, iierr) == true)
                    err = CASRDecl.visc_V_Tv(FluidName, Prop1, vvalue2, ref mu1);
            }
            else if (String.Equals(INPC, "L_TV", StringComparison.OrdinalIgnoreCase))
            {
                err = CASRDecl.visc_L_Tv(FluidName, Prop1, Prop2, ref mu1);
            }
            else if (String.Equals(INPC, "L_TP", StringComparison.OrdinalIgnoreCase))
            {
                iierr = CASRDecl.v_L_Tp(FluidName, Prop1, Prop2, ref H);
                if (CheckASRPoutput(ref vvalue2, H, iierr) == true)
                    err = CASRDecl.visc_L_Tv(FluidName, Prop1, vvalue2, ref mu1);
                else
                {
                    // When the v_L_Tp result is rejected, L_TP falls back to visc_B_T using Prop1
                    // alone.
                    err = CASRDecl.visc_B_T(FluidName, Prop1, ref mu1);
                }
            }

            // If no branch matched, err stays -999 and mu1 keeps its initial value, and this check
            // still decides what is returned.
            if (CheckASRPoutput(ref vvalue, mu1, err) == true)
            {
                // ConvertUnits' result replaces vvalue and is returned.
                vvalue = ConvertUnits("-U", Units, FluidName, vvalue, 0);
                return vvalue;
            }

            // Otherwise vvalue is returned as CheckASRPoutput left it.
            return vvalue;
        }
    }
}
