using System;
namespace SolroVik
{
    public partial class CPhysPropCalculator
    {
        private object SpeedOfSound(
            String FluidName,      //I:  fluid name
            String InpCode,        //I:  input code
            String Units = "",     //I:  units code
            dynamic Prop1 = null,  //I:  first property
            dynamic Prop2 = null,  //I:  second property
           double Prop3 = -1e35) { //I:  third property
            double WItem = -1e35;
            double VItem = -1e35;
            dynamic VCheckedItem = null;
            dynamic PropOut = null;
            int IErrorProp = -999;
            int IErrorVal = -999;
            bool CheckPressMethod;
            String InpCode2 = InpCode;
            // CalcProp may rewrite InpCode2, Prop1 and Prop2 by ref, so the dispatch below tests
            // InpCode2, not the caller's InpCode.
            CalcProp(FluidName, InpCode, ref InpCode2, Units, ref Prop1, ref Prop2, Prop3);
            if (CheckCalcPropError(PropOut, ierr) == true) {
                return Trim2(herr);
            }
            if (String.Equals(InpCode2, "B_T", StringComparison.OrdinalIgnoreCase)) {
                IErrorProp = CASRDecl.sn_B_T(FluidName, Prop1, ref WItem);
            } else if (String.Equals(InpCode2, "D_T", StringComparison.OrdinalIgnoreCase)) {
                IErrorProp = CASRDecl.sn_D_T(FluidName, Prop1, ref WItem);
            } else if (String.Equals(InpCode2, "C_T", StringComparison.OrdinalIgnoreCase)) {
                IErrorProp = CASRDecl.sn_C_T(FluidName, Prop1, ref WItem);
            } else if (String.Equals(InpCode2, "TX", StringComparison.OrdinalIgnoreCase)) {
                // The library has no speed of sound for a two-phase state, so WItem and IErrorProp
                // keep their initial values, as with the other transport properties.
            } else if (String.Equals(InpCode2, "PX", StringComparison.OrdinalIgnoreCase)) {
                // Two-phase as well: no value.
            } else if (String.Equals(InpCode2, "V_TV", StringComparison.OrdinalIgnoreCase)) {
                IErrorProp = CASRDecl.sn_V_Tv(FluidName, Prop1, Prop2, ref WItem);
            } else if (String.Equals(InpCode2, "V_TP", StringComparison.OrdinalIgnoreCase)) {
                // Pressure input takes two calls: this one yields an intermediate value in VItem,
                // and only a checked result (VCheckedItem) is passed on as the second argument to the
                // sn_V_Tv call.
                IErrorVal = CASRDecl.v_V_Tp(FluidName, Prop1, Prop2, ref VItem);
                CheckPressMethod = CheckASRPoutput(ref VCheckedItem, VItem, IErrorVal);
                if (CheckPressMethod) {
                    IErrorProp = CASRDecl.sn_V_Tv(FluidName, Prop1, VCheckedItem, ref WItem);
                }
            } else if (String.Equals(InpCode2, "L_TV", StringComparison.OrdinalIgnoreCase)) {
                IErrorProp = CASRDecl.sn_L_Tv(FluidName, Prop1, Prop2, ref WItem);
            } else if (String.Equals(InpCode2, "L_TP", StringComparison.OrdinalIgnoreCase)) {
                IErrorVal = CASRDecl.v_L_Tp(FluidName, Prop1, Prop2, ref VItem);
                CheckPressMethod = CheckASRPoutput(ref VCheckedItem, VItem, IErrorVal);
                if (CheckPressMethod) {
                    IErrorProp = CASRDecl.sn_L_Tv(FluidName, Prop1, VCheckedItem, ref WItem);
                } else {
                    // When the L_TP intermediate check fails, this branch falls back to sn_B_T on
                    // temperature alone, while V_TP in the same case leaves WItem and IErrorProp
                    // unset.
                    IErrorProp = CASRDecl.sn_B_T(FluidName, Prop1, ref WItem);
                }
            }
            // If no code matched, WItem and IErrorProp still hold their initial values and are
            // checked as they are.
            CheckPressMethod = CheckASRPoutput(ref PropOut, WItem, IErrorProp);
            if (CheckPressMethod) {
                // Units are converted only when the check passes; otherwise PropOut is returned as
                // the check set it.
                PropOut = ConvertUnits("-W", Units, FluidName, PropOut, 0);
            }
            return PropOut;
        }
    }
}
