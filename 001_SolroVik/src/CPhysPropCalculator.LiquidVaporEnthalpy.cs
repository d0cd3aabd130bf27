/*
 * Two near-identical methods fetch an enthalpy for a fluid: each prepares its inputs with
 * CalcProp, returns the trimmed shared error text on failure, otherwise passes Prop1 to a property
 * call and converts the result into the requested units.
 */
using System;
using SolroVik.CLEnvironment;

namespace SolroVik
{
    public partial class CPhysPropCalculator
    {
        private dynamic LiquidEnthalpy(string FluidName, string InpCode, string Units = "", object Prop1 = default(object), object Prop2 = default(object), double Prop3 = -1e+35)
        {
            double TempVar = -1e+35;
            dynamic a1 = default(dynamic);
            int delr = -999;
            string InpCode1 = InpCode;

            // Prop1 and Prop2 go by reference, so CalcProp may rewrite Prop1 before the property
            // call below uses it.
            CalcProp(FluidName, InpCode, ref InpCode1, Units, ref Prop1, ref Prop2, Prop3);

            // The error state comes from the shared ierr and herr fields, not from a return value.
            if (CheckCalcPropError(a1, ierr) == true)
                return Trim2(herr);


            delr = CASRDecl.h_B_T(FluidName, (dynamic)Prop1, ref TempVar);
            // When this check returns false, a1 is returned without unit conversion.
            if (CheckASRPoutput(ref a1, TempVar, delr))
            {
                a1 = ConvertUnits("-H", Units, FluidName, a1, 0);
            }

            return a1;
        }

        private dynamic VaporEnthalpy(string FluidName, string InpCode, string Units = "", object Prop1 = default(object), object Prop2 = default(object), double Prop3 = -1e+35)
        {
            double TempVar = -1e+35;
            dynamic a1 = default(dynamic);
            int delr = -999;
            string InpCode1 = InpCode;

            CalcProp(FluidName, InpCode, ref InpCode1, Units, ref Prop1, ref Prop2, Prop3);

            if (CheckCalcPropError(a1, ierr) == true)
                return Trim2(herr);


            // This call is the only difference from LiquidEnthalpy.
            delr = CASRDecl.h_D_T(FluidName, (dynamic)Prop1, ref TempVar);
            if (CheckASRPoutput(ref a1, TempVar, delr))
            {
                a1 = ConvertUnits("-H", Units, FluidName, a1, 0);
            }

            return a1;
        }
    }
}
