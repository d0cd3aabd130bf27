/*
 * Computes a liquid or vapor density for a named fluid. Each method passes its inputs through
 * CalcProp and returns error text if that step fails. Otherwise it gets a specific volume from
 * CASRDecl, inverts it, and converts the result to the requested units.
 */
namespace SolroVik
{
	public partial class CPhysPropCalculator
	{
		private object LiquidDensity(string FluidName, string InpCode, string Units = "", dynamic Prop1 = null, dynamic Prop2 = null, double Prop3 = -1E+35)
		{
			dynamic Result = null;
			double SpecVol = -1E+35;
			int ErrCode = -999;
			string Lcode = InpCode;
			// CalcProp takes Prop1 by ref, so the lookup below uses whatever value it leaves
			// there.
			CalcProp(FluidName, InpCode, ref Lcode, Units, ref Prop1, ref Prop2, Prop3);
			// An input error returns the error text, as CheckCalcPropError gets Result by value
			// and cannot set it.
			if (CheckCalcPropError(Result, ierr) == true)
			{
				return Trim2(herr);
			}

			ErrCode = CASRDecl.v_B_T(FluidName, Prop1, ref SpecVol);
			// Density is the reciprocal of specific volume, so 0.001 becomes 1000. Unit conversion
			// runs only when CheckASRPoutput returns true.
			if (CheckASRPoutput(ref Result, 1.0/SpecVol, ErrCode))
			{
				Result = ConvertUnits("-D", Units, FluidName, Result, 0);
			}

			return Result;
		}

		private object VaporDensity(string FluidName, string InpCode, string Units = "", dynamic Prop1 = null, dynamic Prop2 = null, double Prop3 = -1E+35)
		{
			dynamic Result = null;
			double SpecVol = -1E+35;
			int ErrCode = -999;
			string Lcode = InpCode;
			CalcProp(FluidName, InpCode, ref Lcode, Units, ref Prop1, ref Prop2, Prop3);
			if (CheckCalcPropError(Result, ierr) == true)
			{
				return Trim2(herr);
			}

			// Follows the same flow as LiquidDensity, but the specific volume comes from v_D_T.
			ErrCode = CASRDecl.v_D_T(FluidName, Prop1, ref SpecVol);
			if (CheckASRPoutput(ref Result, 1.0/SpecVol, ErrCode))
			{
				Result = ConvertUnits("-D", Units, FluidName, Result, 0);
			}

			return Result;
		}
	}

}
