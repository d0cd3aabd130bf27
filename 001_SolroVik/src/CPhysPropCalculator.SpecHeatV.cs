/*
 * Computes a property value for a named fluid by first normalising the inputs through CalcProp,
 * then choosing one CASRDecl routine by the property code that call hands back. For the _TP codes,
 * an intermediate is first computed from the two inputs and then passed as the second input of the
 * matching _TV routine. If CheckASRPoutput accepts the final value, it is converted from "-S" into
 * the requested Units.
 */
using System;

namespace SolroVik
{
    public partial class CPhysPropCalculator
    {
        private object SpecHeatV(string FluidName, string InpCode, string Units = "", dynamic Prop1 = null, dynamic Prop2 = null, double Prop3 = -1E+35)
        {
            double Value = -1E+35;
            double OutValue = -1E+35;
            dynamic Output = null;
            dynamic Prop2Value = null;
            int ErrCode = -999;
            int ErrCode2 = -999;
            var Property = InpCode;
            // Property, Prop1 and Prop2 are passed by ref, so the branches below test the code
            // CalcProp returns, which may differ from InpCode.
            CalcProp(FluidName, InpCode, ref Property, Units, ref Prop1, ref Prop2, Prop3);
            if (CheckCalcPropError(Output, ierr) == true)
                return Trim2(herr);
            // If no branch matches, Value stays at -1E+35 and ErrCode at -999 for the final check.
            if (string.Equals(Property, "B_T", StringComparison.OrdinalIgnoreCase))
                ErrCode = CASRDecl.cv_B_T(FluidName, Prop1, ref Value);
            else if (string.Equals(Property, "D_T", StringComparison.OrdinalIgnoreCase))
                ErrCode = CASRDecl.cv_D_T(FluidName, Prop1, ref Value);
            else if (string.Equals(Property, "C_T", StringComparison.OrdinalIgnoreCase))
                ErrCode = CASRDecl.cv_C_T(FluidName, Prop1, ref Value);
            else if (string.Equals(Property, "V_TV", StringComparison.OrdinalIgnoreCase))
                ErrCode = CASRDecl.cv_V_Tv(FluidName, Prop1, Prop2, ref Value);
            else if (string.Equals(Property, "V_TP", StringComparison.OrdinalIgnoreCase))
            {
                ErrCode2 = CASRDecl.v_V_Tp(FluidName, Prop1, Prop2, ref OutValue);
                if (CheckASRPoutput(ref Prop2Value, OutValue, ErrCode2))
                    ErrCode = CASRDecl.cv_V_Tv(FluidName, Prop1, Prop2Value, ref Value);
            }
            else if (string.Equals(Property, "L_TV", StringComparison.OrdinalIgnoreCase))
                ErrCode = CASRDecl.cv_L_Tv(FluidName, Prop1, Prop2, ref Value);
            else if (string.Equals(Property, "L_TP", StringComparison.OrdinalIgnoreCase))
            {
                ErrCode2 = CASRDecl.v_L_Tp(FluidName, Prop1, Prop2, ref OutValue);
                // If the intermediate is rejected, L_TP falls back to cv_B_T with Prop1 alone.
                // V_TP has no such fallback and reaches the final check with the initial values.
                if (CheckASRPoutput(ref Prop2Value, OutValue, ErrCode2))
                    ErrCode = CASRDecl.cv_L_Tv(FluidName, Prop1, Prop2Value, ref Value);
                else
                    ErrCode = CASRDecl.cv_B_T(FluidName, Prop1, ref Value);
            }
            if (CheckASRPoutput(ref Output, Value, ErrCode))
                Output = ConvertUnits("-S", Units, FluidName, Output, 0);
            // The earlier error path returns trimmed text instead of this value.
            return Output;
        }
    }
}
