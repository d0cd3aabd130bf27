using System;

namespace SolroVik
{
    public partial class CPhysPropCalculator
    {
        // ---------------------------------------------------------------------------
        // REUTRNS THE GIVEN PROP. FOR THE GIVEN FLUIDNAME
        // ---------------------------------------------------------------------------

        dynamic Temperature(string FluidName, string InpCode, string Units = "",
                           dynamic Prop1 = null, dynamic Prop2 = null, double Prop3 = -1e+35)
        {
            // Sentinel start value; it stays in T if no library call below writes to it.
            double T = -1e+35;
            dynamic ret_val = null;
            // Stays -999 when the input code matches none of the branches below, and is passed to
            // CheckASRPoutput that way.
            int rc = -999;

            // CalcProp receives this copy by ref and may rewrite it, so branch selection uses the
            // adjusted code while the caller's InpCode stays untouched.
            string laInputCode = InpCode;   // avoid changes in own input code


            // 1) Initial checks
            CalcProp(FluidName, InpCode, ref laInputCode, Units, ref Prop1, ref Prop2, Prop3);


            // check error
            if (CheckCalcPropError(ret_val, ierr) == true) return Trim2(herr);

            // implement specific input codes

            if (laInputCode.Equals("B_P", StringComparison.OrdinalIgnoreCase))
            {
                // The single-input curve codes (B_P, D_P, C_P) use only Prop1 as pressure; Prop2
                // is ignored.
                rc = CASRDecl.T_B_p(FluidName, Prop1, ref T);
            }
            else if (laInputCode.Equals("D_P", StringComparison.OrdinalIgnoreCase))
            {
                rc = CASRDecl.T_D_p(FluidName, Prop1, ref T);
            }
            else if (laInputCode.Equals("C_P", StringComparison.OrdinalIgnoreCase))
            {
                rc = CASRDecl.T_C_p(FluidName, Prop1, ref T);
            }
            else if (laInputCode.Equals("PX", StringComparison.OrdinalIgnoreCase))
            {
                // Both Prop1 and Prop2 are passed to the library here.
                rc = CASRDecl.T_px(FluidName, Prop1, Prop2, ref T);
            }

            else if (laInputCode.Equals("V_PV", StringComparison.OrdinalIgnoreCase))
            {
                rc = CASRDecl.T_V_pv(FluidName, Prop1, Prop2, ref T);
            }
            else if (laInputCode.Equals("L_PV", StringComparison.OrdinalIgnoreCase))
            {
                rc = CASRDecl.T_L_pv(FluidName, Prop1, Prop2, ref T);
            }
            else if (laInputCode.Equals("CRIT", StringComparison.OrdinalIgnoreCase))
            {
               // Fluid-only queries: CRIT, MIN and MAX take no property inputs.
               rc= CASRDecl.T_crit( FluidName, ref T);
            }
            else if (laInputCode.Equals("MIN", StringComparison.OrdinalIgnoreCase))
            {
                rc = CASRDecl.Tmin(FluidName, ref T); //new (DLL200902) 
            }
            else if (laInputCode.Equals("MAX", StringComparison.OrdinalIgnoreCase))
            {
                rc = CASRDecl.Tmax(FluidName, ref T); //new (DLL200902)
            }

            // 3) Final checks (transformations, etc.)
            if (CheckASRPoutput(ref ret_val, T, rc))
            {
               // Unit conversion runs only when CheckASRPoutput accepts T and rc; otherwise
               // ret_val is returned as CheckASRPoutput left it.
               ret_val= ConvertUnits("-T", Units, FluidName, ret_val, 0);
            }

            return ret_val;
        }

        // ---------------------------------------------------------------------------
        // REUTRNS THE CRITICAL POINT TEMPERATURE FOR THE GIVEN FLUID
        // ---------------------------------------------------------------------------

        object TempCrit(string FluidName, string InpCode, string Units = "",
                        object Prop1 = null, object Prop2 = null, double Prop3 = -1e+35)
        {
            double T = -1e+35;
            dynamic ret_val = null;
            int rc = -999;
            string laInputCode = InpCode;   // avoid changes in own input code

            // 1) Initial checks
            CalcProp(FluidName, InpCode, ref laInputCode, Units, ref Prop1, ref Prop2, Prop3);

            // check error
            if (ierr != 0 && ierr != 1)
            {
                // copy error message to return value
                ret_val = Trim2(herr);
                // Error codes 0 and 1 let the calculation continue; any other code returns the
                // trimmed message text instead of a number.
                return ret_val;
            }

            // 2) core code
            rc = CASRDecl.T_crit(FluidName, ref T);

            // 3) Final checks (transformations, etc.)
            // Check ASRP error and transform the output val in the requested units
            // all the methods on the property calculators follow this parttern
            if (CheckASRPoutput(ref ret_val,T, rc))
            {
                // "-T" selects temperature as the quantity to convert into Units.
                ret_val = ConvertUnits("-T", Units, FluidName, ret_val, 0);
            }

            return ret_val;
        }




    }
}
