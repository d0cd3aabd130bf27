/*
 * Computes a fluid's thermal conductivity from a case-insensitive input code by handing the inputs
 * to CalcProp, which can rewrite the code and both properties, and then picking one CASRDecl
 * routine from the resulting code. The two pressure-based codes first call a second CASRDecl
 * routine and pass its checked result on as the second argument. Every path ends in
 * CheckASRPoutput, and only a result that passes it is converted to the requested units.
 */
#nullable enable

namespace SolroVik
{
    using CGeo;
    using CUnits;

    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    using CNetConvert;
    using CTimer;
    using System.Security;

    /// <summary>A cphys prop calculator.</summary>
    public partial class CPhysPropCalculator
    {
        /// <summary>Thermal conductivity of the given fluid.</summary>
        /// <param name="FluidName"> Name of the fluid.</param>
        /// <param name="InpCode">   The input code.</param>
        /// <param name="Units">     (Optional) The units.</param>
        /// <param name="Prop1">     (Optional) The first property.</param>
        /// <param name="Prop2">     (Optional) The second property.</param>
        /// <param name="Prop3">     (Optional) The third property.</param>
        /// <returns>An object.</returns>
        private dynamic ThermalConductivity(string FluidName, string InpCode, string Units = "", dynamic Prop1 = null, dynamic Prop2 = null, double Prop3 = -1.0E+35)
        {
            // Both outputs start at the same value as Prop3's default, so an output that no
            // routine writes keeps it.
            double OutP1 = -1.0E+35, OutP2 = -1.0E+35;
            dynamic ccout = null, vvout = null;
            // If ccCode matches no branch, ierr stays -999 and OutP1 keeps its start value, and
            // that pair still reaches the final check.
            int ierr = -999, ierr2 = -999;
            string ccCode = InpCode;
            // CalcProp takes ccCode, Prop1 and Prop2 by ref, so the branches below use the values
            // it leaves, not the caller's.
            this.CalcProp(FluidName, InpCode, ref ccCode, Units, ref Prop1, ref Prop2, Prop3);
            if (this.CheckCalcPropError(ccout, this.ierr) == true)
            {
                return Trim2(herr);
            }
            // Ordinal case-insensitive matching means "v_tp" and "V_TP" take the same branch.
            if (string.Equals(ccCode, "B_T", StringComparison.OrdinalIgnoreCase))
            {
                ierr = CASRDecl.cond_B_T(FluidName, Prop1, ref OutP1);
            }
            else if (string.Equals(ccCode, "D_T", StringComparison.OrdinalIgnoreCase))
            {
                ierr = CASRDecl.cond_D_T(FluidName, Prop1, ref OutP1);
            }
            else if (string.Equals(ccCode, "C_T", StringComparison.OrdinalIgnoreCase))
            {
                ierr = CASRDecl.cond_C_T(FluidName, Prop1, ref OutP1);
            }
            else if (string.Equals(ccCode, "V_TV", StringComparison.OrdinalIgnoreCase))
            {
                ierr = CASRDecl.cond_V_Tv(FluidName, Prop1, Prop2, ref OutP1);
            }
            else if (string.Equals(ccCode, "V_TP", StringComparison.OrdinalIgnoreCase))
            {
                ierr2 = CASRDecl.v_V_Tp(FluidName, Prop1, Prop2, ref OutP2);
                // Only when this check accepts v_V_Tp's result does vvout replace Prop2 in
                // cond_V_Tv; otherwise ierr stays -999.
                if (this.CheckASRPoutput(ref vvout, OutP2, ierr2))
                {
                    ierr = CASRDecl.cond_V_Tv(FluidName, Prop1, vvout, ref OutP1);
                }
            }
            else if (string.Equals(ccCode, "L_TV", StringComparison.OrdinalIgnoreCase))
            {
                ierr = CASRDecl.cond_L_Tv(FluidName, Prop1, Prop2, ref OutP1);
            }
            else if (string.Equals(ccCode, "L_TP", StringComparison.OrdinalIgnoreCase))
            {
                ierr2 = CASRDecl.v_L_Tp(FluidName, Prop1, Prop2, ref OutP2);
                if (this.CheckASRPoutput(ref vvout, OutP2, ierr2))
                {
                    ierr = CASRDecl.cond_L_Tv(FluidName, Prop1, vvout, ref OutP1);
                }
                else
                {
                    // Unlike V_TP, a rejected L_TP intermediate falls back to cond_B_T using Prop1
                    // alone.
                    ierr = CASRDecl.cond_B_T(FluidName, Prop1, ref OutP1);
                }
            }

            if (this.CheckASRPoutput(ref ccout, OutP1, ierr))
            {
                // Conversion runs only on a checked result; otherwise ccout is returned as the
                // check left it.
                ccout = this.ConvertUnits("-K", Units, FluidName, ccout, 0);
            }
            return ccout;
        }
    }
}
