/*
 * Computes a surface tension result for a named fluid by sending a calculation code to one of
 * several CASRDecl routines. CalcProp runs first and may rewrite the code and the first two
 * inputs. The code is then matched case-insensitively, and the chosen routine writes its value
 * into z and returns an error code in ierr. Two codes first compute an intermediate value into y
 * and pass it on through StrProp2. The final z and ierr are checked by CheckASRPoutput into
 * StrProp1, which is converted from "-N" to Units and returned.
 */
using System;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;

namespace SolroVik
{
    public partial class CPhysPropCalculator
    {
        private object SurfaceTension(string FluidName,
            string InpCode, 
            string Units = "",
            dynamic Prop1 = null,
            dynamic Prop2 = null,
            double Prop3 = -1e35) 
        {
            // -1e35 marks a value as unset, and because it is negative it fails the z >= 0 checks
            // in the TX branch; ierr starts at -999, so a code that matches no branch still
            // reaches the final check with a nonzero error.
            double x = -1e35;
            double y = -1e35;
            double z = -1e35;
            dynamic StrProp1 = null;
            dynamic StrProp2 = null;
            int ierr = -999;
            int irr = -999;
            string CalcCode = InpCode;
            // CalcCode, Prop1 and Prop2 are passed by ref, so the branch taken below depends on
            // what CalcProp leaves in them, not only on InpCode.
            CalcProp(FluidName, InpCode, ref CalcCode, Units, ref Prop1, ref Prop2, Prop3);

            if (CheckCalcPropError(StrProp1, this.ierr) == true)
                return Trim2(herr);
            else if (String.Equals(CalcCode, "B_T", StringComparison.OrdinalIgnoreCase))
                ierr = CASRDecl.surf_B_T(FluidName, Prop1, ref z);
            else if (String.Equals(CalcCode, "D_T", StringComparison.OrdinalIgnoreCase))
                ierr = CASRDecl.surf_D_T(FluidName, Prop1, ref z);
            else if (String.Equals(CalcCode, "C_T", StringComparison.OrdinalIgnoreCase))
                ierr = CASRDecl.surf_C_T(FluidName, Prop1, ref z);
            else if (String.Equals(CalcCode, "TX", StringComparison.OrdinalIgnoreCase))
            {
                // A routine result is kept only when the call returns 0 and z is numeric and
                // non-negative; z is reset afterwards so a stale value cannot pass the next check.
                if (CASRDecl.surf_B_T(FluidName, Prop1, ref z) == 0 && CAPPUtil.IsNumeric(z) && z >= 0)
                {
                    x = z;
                    z = -1e35;
                }
                if (CASRDecl.surf_D_T(FluidName, Prop1, ref z) == 0 && CAPPUtil.IsNumeric(z) && z >= 0)
                {
                    y = z;
                    z = -1e35;
                }

                // If both are valid then interpolate - this is not expected to occur in real life
                if (x >= 0 && y >= 0)
                {
                    // Values that are equal to six decimals are treated as one value, e.g. x =
                    // 0.0720001 and y = 0.0720004 give z = x.
                    if (Math.Round(x - y, 6) == 0)
                    {
                        z = x;
                        ierr = 0;
                    }
                    else
                    {
                        // Prop2 is the weight between the two results, e.g. x = 20, y = 30 and
                        // Prop2 = 0.25 give 22.5.
                        z = x + (y - x) * Prop2;
                        ierr = 0;
                    }
                }
                else if (x >= 0)
                {
                    z = x;
                    ierr = 0;
                }
                else if (y >= 0)
                {
                    z = y;
                    ierr = 0;
                }
            }
            else if (String.Equals(CalcCode, "V_TV", StringComparison.OrdinalIgnoreCase))
                ierr = CASRDecl.surf_V_Tv(FluidName, Prop1, Prop2, ref z);
            else if (String.Equals(CalcCode, "V_TP", StringComparison.OrdinalIgnoreCase))
            {
                // The value in y reaches the next call only through StrProp2, which is set when
                // CheckASRPoutput accepts y and irr.
                irr = CASRDecl.v_V_Tp(FluidName, Prop1, Prop2, ref y);
                if (CheckASRPoutput(ref StrProp2, y, irr))
                    ierr = CASRDecl.surf_V_Tv(FluidName, Prop1, StrProp2, ref z);
            }
            else if (String.Equals(CalcCode, "L_TV", StringComparison.OrdinalIgnoreCase))
                ierr = CASRDecl.surf_L_Tv(FluidName, Prop1, Prop2, ref z);
            else if (String.Equals(CalcCode, "L_TP", StringComparison.OrdinalIgnoreCase))
            {
                irr = CASRDecl.v_L_Tp(FluidName, Prop1, Prop2, ref y);
                if (CheckASRPoutput(ref StrProp2, y, irr))
                    ierr = CASRDecl.surf_L_Tv(FluidName, Prop1, StrProp2, ref z);
                else
                    ierr = CASRDecl.surf_B_T(FluidName, Prop1, ref z);
            }

            // StrProp1 is unit-converted only when z and ierr pass the check.
            if (CheckASRPoutput(ref StrProp1, z, ierr))
                StrProp1 = ConvertUnits("-N", Units, FluidName, StrProp1, 0);

            return StrProp1;
        }
    }
}
