/*
 * Computes a fluid's specific heat at constant pressure by choosing a CASRDecl routine from the
 * input code that CalcProp returns. For the T-and-p codes, the specific volume is computed first
 * and then cp is taken at T and that volume. The result is converted with the "-S" unit code.
 */
using System;

namespace SolroVik
{
	public partial class CPhysPropCalculator
	{
		private dynamic SpecHeatP(
			string FluidName, string InpCode, string Units = "", dynamic Prop1 = null, dynamic Prop2 = null, double Prop3 = -1e+35)
		{
			double ASRout = -1e+35;
			double ASRout2 = -1e+35;

			dynamic L_TP = null;
			dynamic V_TP = null;
			int ierrTP = -999;
			int ierrhTP = -999;

			string ICode = InpCode;
			// ICode is passed by ref, so the branch below follows the ICode that CalcProp leaves,
			// which is not necessarily InpCode.
			CalcProp(FluidName, InpCode, ref ICode, Units, ref Prop1, ref Prop2, Prop3);

			dynamic cpv = null;

			// This check runs before any cp call and uses the shared ierr field; on an error, the
			// trimmed herr text is returned instead of a number.
			if (CheckCalcPropError(cpv, ierr) == true) return Trim2(herr);
			if (string.Equals(ICode, "B_T", StringComparison.OrdinalIgnoreCase))
			{
				ierrTP = CASRDecl.cp_B_T(FluidName, Prop1, ref ASRout);
			}
			else if (string.Equals(ICode, "D_T", StringComparison.OrdinalIgnoreCase))
			{
				ierrTP = CASRDecl.cp_D_T(FluidName, Prop1, ref ASRout);
			}
			else if (string.Equals(ICode, "C_T", StringComparison.OrdinalIgnoreCase))
			{
				ierrTP = CASRDecl.cp_C_T(FluidName, Prop1, ref ASRout);
			}
			else if (string.Equals(ICode, "V_TV", StringComparison.OrdinalIgnoreCase))
			{ // cp @ T, v
				ierrTP = CASRDecl.cp_V_Tv(FluidName, Prop1, Prop2, ref ASRout);
			}
			else if (string.Equals(ICode, "V_TP", StringComparison.OrdinalIgnoreCase))
			{ // cp @ T, p
				ierrhTP = CASRDecl.v_V_Tp(FluidName, Prop1, Prop2, ref ASRout2);
				if (CheckASRPoutput(ref V_TP, ASRout2, ierrhTP))
					ierrTP = CASRDecl.cp_V_Tv(FluidName, Prop1, V_TP, ref ASRout);
			}
			else if (string.Equals(ICode, "L_TV", StringComparison.OrdinalIgnoreCase))
			{
				ierrTP = CASRDecl.cp_L_Tv(FluidName, Prop1, Prop2, ref ASRout);
			}
			else if (string.Equals(ICode, "L_TP", StringComparison.OrdinalIgnoreCase))
			{ // cp @ T, p
				ierrhTP = CASRDecl.v_L_Tp(FluidName, Prop1, Prop2, ref ASRout2);

				if (CheckASRPoutput(ref L_TP, ASRout2, ierrhTP))
					ierrTP = CASRDecl.cp_L_Tv(FluidName, Prop1, L_TP, ref ASRout);
				else
					ierrTP = CASRDecl.cp_B_T(FluidName, Prop1, ref ASRout);
			}

			// Convert the result
			if (CheckASRPoutput(ref cpv, ASRout, ierrTP))
				return ConvertUnits("-S", Units, FluidName, cpv, 0);
			else
				return cpv;

		}
	}
}
