/*
 * Both methods compute heat capacity the same way: CalcProp adjusts the inputs by reference, an
 * error recorded in ierr returns the trimmed herr text, and then a CASRDecl routine fills cp,
 * which CheckASRPoutput turns into the result before unit conversion.
 */
namespace SolroVik
{
    public partial class CPhysPropCalculator
    {
        object LiquidCp(string FluidName, string InpCode, string Units = "", dynamic Prop1 = null, object Prop2 = null, double Prop3 = -1e+35)
        {
            double cp = -1E+35;
            dynamic LiquidCp = null;
            int iCode = -999;
            string InpCode2 = InpCode;

            // Prop1 is passed by reference, so the value given to cp_B_T below is whatever
            // CalcProp leaves in it.
            CalcProp(FluidName, InpCode, ref InpCode2, Units, ref Prop1, ref Prop2, Prop3);

            if (CheckCalcPropError(LiquidCp, ierr) == true)
                return Trim2(herr);

            // iCode receives the routine's status, and CheckASRPoutput uses it to decide whether
            // cp becomes the result.
            iCode = CASRDecl.cp_B_T(FluidName, Prop1, ref cp);

            if (CheckASRPoutput(ref LiquidCp, cp, iCode) == true)
                LiquidCp = ConvertUnits("-S", Units, FluidName, LiquidCp, 0);

            return LiquidCp;
        }

        object VaporCp(string FluidName, string InpCode, string Units = "", dynamic Prop1 = null, object Prop2 = null, double Prop3 = -1e+35)
        {
            double cp = -1E+35;
            dynamic VaporCp = null;
            int iCode = -999;
            string InpCode2 = InpCode;

            CalcProp(FluidName, InpCode, ref InpCode2, Units, ref Prop1, ref Prop2, Prop3);

            if (CheckCalcPropError(VaporCp, ierr) == true)
                return Trim2(herr);

            // Same sequence as LiquidCp, except that cp_D_T supplies the value.
            iCode = CASRDecl.cp_D_T(FluidName, Prop1, ref cp);

            if (CheckASRPoutput(ref VaporCp, cp, iCode) == true)
                VaporCp = ConvertUnits("-S", Units, FluidName, VaporCp, 0);

            return VaporCp;
        }
    }
}
