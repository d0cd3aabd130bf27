/*
 * Maps numeric fluid ids to display names, fills the unit label tables, builds the fluid data
 * folder path and computes latent heat for the property calculator. LatentHeat is the only method
 * here that calls into other members. It runs CalcProp, checks the shared ierr and herr fields,
 * subtracts the results of two CASRDecl enthalpy calls, and passes the difference through
 * ConvertUnits. Trim2 formats the error text that LatentHeat returns when CalcProp reports an
 * error. SetUpUnits replaces every unit array on each call, so any earlier entries are lost.
 */
using System;

namespace SolroVik
{
	public partial class CPhysPropCalculator
	{
		/// <summary>
		/// Looks the id up in a fixed switch whose ids are not contiguous (1, 2, 4, 13, …, 5160).
		/// Every branch assigns a literal, so the result is never null. An unknown id returns the
		/// text "-999996" rather than a name, so callers must test for that string.
		/// </summary>
		public string PPD_GetFluidName(long lngFluidNo)
		{
			string PPD_GetFluidNameRet = default;
			//         ********************************
			//         Return the name of the fluid corresponding to the ASPEN fluid number
			//         ********************************
			try {
				// To add a fluid, add a case with an id that is not already listed; C# rejects
				// duplicate case labels at compile time.
				switch (lngFluidNo) {
					//WATER
					case 1L: {
							PPD_GetFluidNameRet = "WATER";
							break;
						}

					case 2L: {
							PPD_GetFluidNameRet = "Sulphuric Acid";
							break;
						}
					//CaCl2
					case 4L: {
							PPD_GetFluidNameRet = "CaCl2";
							break;
						}
					//Ethanol
					case 13L: {
							PPD_GetFluidNameRet = "Ethanol";
							break;
						}

					case 14L: {
							PPD_GetFluidNameRet = "Ethylen Glycol + Water";
							break;
						}

					case 15L: {
							PPD_GetFluidNameRet = "Propylen Glycol + Water";
							break;
						}

					case 46L: {
							PPD_GetFluidNameRet = "R718";
							break;
						}

					case 48L: {
							PPD_GetFluidNameRet = "R717";
							break;
						}

					case 52L: {
							PPD_GetFluidNameRet = "R290";
							break;
						}

					case 53L: {
							PPD_GetFluidNameRet = "R600";
							break;
						}

					case 55L: {
							PPD_GetFluidNameRet = "HEXANE";
							break;
						}

					case 58L: {
							PPD_GetFluidNameRet = "R600a";
							break;
						}

					case 63L: {
							PPD_GetFluidNameRet = "R1270";
							break;
						}

					case 68L: {
							PPD_GetFluidNameRet = "R30 (Ch2Cl2)";
							break;
						}

					case 74L: {
							PPD_GetFluidNameRet = "R11";
							break;
						}

					case 75L: {
							PPD_GetFluidNameRet = "R12";
							break;
						}

					case 76L: {
							PPD_GetFluidNameRet = "R113";
							break;
						}

					case 77L: {
							PPD_GetFluidNameRet = "R114";
							break;
						}

					case 79L: {
							PPD_GetFluidNameRet = "R22";
							break;
						}

					case 80L: {
							PPD_GetFluidNameRet = "R502.MIX";
							break;
						}

					case 81L: {
							PPD_GetFluidNameRet = "R134a";
							break;
						}

					case 141L: {
							PPD_GetFluidNameRet = "Dowtherm J";
							break;
						}

					case 143L: {
							PPD_GetFluidNameRet = "Syltherm 800";
							break;
						}

					case 144L: {
							PPD_GetFluidNameRet = "R23";
							break;
						}

					case 145L: {
							PPD_GetFluidNameRet = "R32";
							break;
						}

					case 146L: {
							PPD_GetFluidNameRet = "R13";
							break;
						}

					case 147L: {
							PPD_GetFluidNameRet = "R13B1";
							break;
						}

					case 148L: {
							PPD_GetFluidNameRet = "R123";
							break;
						}

					case 152L: {
							PPD_GetFluidNameRet = "R152a";
							break;
						}

					case 154L: {
							PPD_GetFluidNameRet = "R744";
							break;
						}

					case 1000L: {
							PPD_GetFluidNameRet = "R125";
							break;
						}

					case 1001L: {
							PPD_GetFluidNameRet = "R404A.MIX";
							break;
						}

					case 1002L: {
							PPD_GetFluidNameRet = "R407A.MIX";
							break;
						}

					case 1003L: {
							PPD_GetFluidNameRet = "R407B.MIX";
							break;
						}

					case 1004L: {
							PPD_GetFluidNameRet = "R407C.MIX";
							break;
						}

					case 1005L: {
							PPD_GetFluidNameRet = "R410A.MIX";
							break;
						}

					case 1007L: {
							PPD_GetFluidNameRet = "R507A.MIX";
							break;
						}

					case 2000L: {
							PPD_GetFluidNameRet = "Freezium";
							break;
						}
					//HyCool
					case 2004L: {
							PPD_GetFluidNameRet = "HyCool";
							break;
						}

					case 5009L: {
							PPD_GetFluidNameRet = "R407D.MIX";
							break;
						}

					case 5010L: {
							PPD_GetFluidNameRet = "R407E.MIX";
							break;
						}

					case 5023L: {
							PPD_GetFluidNameRet = "R417A.MIX";
							break;
						}

					case 5029L: {
							PPD_GetFluidNameRet = "R422A.MIX";
							break;
						}

					case 5037L: {
							PPD_GetFluidNameRet = "R427A.MIX";
							break;
						}

					case 5038L: {
							PPD_GetFluidNameRet = "R428A.MIX";
							break;
						}

					case 5049L: {
							PPD_GetFluidNameRet = "R438A.MIX";
							break;
						}

					case 5053L: {
							PPD_GetFluidNameRet = "R503.MIX";
							break;
						}

					case 5075L: {
							PPD_GetFluidNameRet = "R1150";
							break;
						}

					case 5112L: {
							PPD_GetFluidNameRet = "R14";
							break;
						}

					case 5117L: {
							PPD_GetFluidNameRet = "R1234yf";
							break;
						}

					case 5118L: {
							PPD_GetFluidNameRet = "R1234zeE";
							break;
						}

					case 5123L: {
							PPD_GetFluidNameRet = "R227ea";
							break;
						}

					case 5125L: {
							PPD_GetFluidNameRet = "R236fa";
							break;
						}

					case 5127L: {
							PPD_GetFluidNameRet = "R245fa";
							break;
						}

					case 5130L: {
							PPD_GetFluidNameRet = "R407F.MIX";
							break;
						}

					case 5131L: {
							PPD_GetFluidNameRet = "DR5.MIX";
							break;
						}

					case 5132L: {
							PPD_GetFluidNameRet = "N13a.MIX";
							break;
						}

					case 5133L: {
							PPD_GetFluidNameRet = "R442A.MIX";
							break;
						}

					case 5134L: {
							PPD_GetFluidNameRet = "R422D.MIX";
							break;
						}

					case 5135L: {
							PPD_GetFluidNameRet = "R449A.MIX";
							break;
						}

					case 5136L: {
							PPD_GetFluidNameRet = "R450A.MIX";
							break;
						}

					case 5137L: {
							PPD_GetFluidNameRet = "R452A.MIX";
							break;
						}

					case 5138L: {
							PPD_GetFluidNameRet = "R723.MIX";
							break;
						}

					case 5139L: {
							PPD_GetFluidNameRet = "Methanol + Water";
							break;
						}

					case 5140L: {
							PPD_GetFluidNameRet = "R513A.MIX";
							break;
						}

					case 5141L: {
							PPD_GetFluidNameRet = "R1233zdE";
							break;
						}

					case 5142L: {
							PPD_GetFluidNameRet = "R448A.MIX";
							break;
						}

					case 5143L: {
							PPD_GetFluidNameRet = "R452B.MIX";
							break;
						}

					case 5144L: {
							PPD_GetFluidNameRet = "R454A.MIX";
							break;
						}

					case 5145L: {
							PPD_GetFluidNameRet = "R454B.MIX";
							break;
						}

					case 5146L: {
							PPD_GetFluidNameRet = "R454C.MIX";
							break;
						}

					case 5147L: {
							PPD_GetFluidNameRet = "R455A.MIX";
							break;
						}

					case 5148L: {
							PPD_GetFluidNameRet = "R407H.MIX";
							break;
						}

					case 5149L: {
							PPD_GetFluidNameRet = "R449B.MIX";
							break;
						}

					case 5150L: {
							PPD_GetFluidNameRet = "R452C.MIX";
							break;
						}

					case 5151L: {
							PPD_GetFluidNameRet = "R457A.MIX";
							break;
						}

					case 5152L: {
							PPD_GetFluidNameRet = "RE170";
							break;
						}

					case 5153L: {
							PPD_GetFluidNameRet = "R513B.MIX";
							break;
						}

					case 5154L: {
							PPD_GetFluidNameRet = "R516A.MIX";
							break;
						}

					case 5155L: {
							PPD_GetFluidNameRet = "R514A.MIX";
							break;
						}

					case 5156L: {
							PPD_GetFluidNameRet = "R1336mzzZ";
							break;
						}

					case 5157L: {
							PPD_GetFluidNameRet = "R1130(E)";
							break;
						}

					case 5158L: {
							PPD_GetFluidNameRet = "R515B";
							break;
						}

					case 5159L: {
							PPD_GetFluidNameRet = "R471A";
							break;
						}

					case 5160L: {
							PPD_GetFluidNameRet = "Glycerol + Water";
							break;
						}

					default: {
							// Unknown ids, including 0 and negative values, end up here and return
							// the number formatted as a string.
							PPD_GetFluidNameRet = Convert.ToString(-999996L);
							break;
						}
				}
			} catch (Exception excep) {
				// The left operand is a string, so both numbers are appended as text rather than
				// summed; an HResult of -2146233088 gives "PPD_GetFluidName error:
				// -2000000-2146233088".
				PPD_GetFluidNameRet = "PPD_GetFluidName error: " + (-2000000L) + excep.HResult;
			}

			return PPD_GetFluidNameRet;
		}

		/// <summary>
		/// Returns the trimmed text with a single leading "#" added unless one is already present.
		/// An empty string makes Substring(0, 1) throw, and null throws on the first member access.
		/// </summary>
		private string Trim2(string a)
		{
			string Trim2Ret = default;
			// The test reads the untrimmed first character, so " #x" starts with a space and
			// becomes "##x", while "#x " becomes "#x".
			if (a.Substring(0, 1) != "#") {
				Trim2Ret = "#" + a.Trim();
			} else {
				Trim2Ret = a.Trim();
			}

			return Trim2Ret;
		}

		/// <summary>
		/// Allocates eleven-slot label arrays per quantity and fills the slots by unit-system
		/// index. The parameter i is not read. Slots 8 and 10 are never assigned, so they hold
		/// null.
		/// </summary>
		private void SetUpUnits(int i)
		{
			//         ********************************
			//         Set up the default output units
			//         ********************************
			this.tUnits = new string[11];
			this.taUnits = new string[11];
			this.pUnits = new string[11];
			this.dUnits = new string[11];
			this.vUnits = new string[11];
			this.hUnits = new string[11];
			this.sUnits = new string[11];
			this.wUnits = new string[11];
			this.visUnits = new string[11];
			this.tcxUnits = new string[11];
			this.stUnits = new string[11];
			// The *Units2 fields hold one plain SI label per quantity, kept separate from the
			// indexed sets below.
			this.tUnits2 = "K";
			this.taUnits2 = "K";
			this.pUnits2 = "Pa";
			this.dUnits2 = "kg/m^3";
			this.vUnits2 = "m^3/kg";
			this.hUnits2 = "J/kg";
			this.sUnits2 = "J/kg-K";
			this.wUnits2 = "m/s";
			this.visUnits2 = "Pa-s";
			this.tcxUnits2 = "W/m-K";
			this.stUnits2 = "N/m";
			//--- Aspen Plus SI units for 0
			this.tUnits[0] = "K";
			this.taUnits[0] = "K";
			this.pUnits[0] = "MPa";
			this.dUnits[0] = "kg/m^3";
			this.vUnits[0] = "m^3/kg";
			this.hUnits[0] = "kJ/kg";
			this.sUnits[0] = "kJ/kg-K";
			this.wUnits[0] = "m/s";
			this.visUnits[0] = "uPa-s";
			this.tcxUnits[0] = "mW/m-K";
			this.stUnits[0] = "mN/m";
			//--- Aspen Plus SI units for 5
			this.tUnits[5] = "C";
			this.taUnits[5] = "K";
			this.pUnits[5] = "MPa";
			this.dUnits[5] = "kg/m^3";
			this.vUnits[5] = "m^3/kg";
			this.hUnits[5] = "kJ/kg";
			this.sUnits[5] = "kJ/kg-K";
			this.wUnits[5] = "m/s";
			this.visUnits[5] = "uPa-s";
			this.tcxUnits[5] = "mW/m-K";
			this.stUnits[5] = "mN/m";
			//--- Aspen Plus SI units for 6
			this.tUnits[6] = "K";
			this.taUnits[6] = "K";
			this.pUnits[6] = "MPa";
			this.dUnits[6] = "mol/dm^3";
			this.vUnits[6] = "dm^3/mol";
			this.hUnits[6] = "J/mol";
			this.sUnits[6] = "J/mol-K";
			this.wUnits[6] = "m/s";
			this.visUnits[6] = "uPa-s";
			this.tcxUnits[6] = "mW/m-K";
			this.stUnits[6] = "mN/m";
			//--- Aspen Plus SI units for 1
			this.tUnits[1] = "K";
			this.taUnits[1] = "K";
			this.pUnits[1] = "kPa";
			this.dUnits[1] = "kg/m^3";
			this.vUnits[1] = "m^3/kg";
			this.hUnits[1] = "kJ/kg";
			this.sUnits[1] = "kJ/kg-K";
			this.wUnits[1] = "m/s";
			this.visUnits[1] = "uPa-s";
			this.tcxUnits[1] = "W/m-K";
			this.stUnits[1] = "mN/m";
			//--- Aspen Plus SI units for 2
			this.tUnits[2] = "K";
			this.taUnits[2] = "K";
			this.pUnits[2] = "MPa";
			this.dUnits[2] = "g/cm^3";
			this.vUnits[2] = "cm^3/g";
			this.hUnits[2] = "J/g";
			this.sUnits[2] = "J/g-K";
			this.wUnits[2] = "cm/s";
			this.visUnits[2] = "uPa-s";
			this.tcxUnits[2] = "mW/m-K";
			this.stUnits[2] = "dyn/cm";
			//--- Aspen Plus Custom units for 3
			this.tUnits[3] = "F";
			this.taUnits[3] = "R";
			this.pUnits[3] = "psia";
			this.dUnits[3] = "lbm/ft^3";
			this.vUnits[3] = "ft^3/lbm";
			this.hUnits[3] = "Btu/lbm";
			this.sUnits[3] = "Btu/lbm-R";
			this.wUnits[3] = "ft/s";
			this.visUnits[3] = "lbm/ft-s";
			this.tcxUnits[3] = "Btu/h-ft-F";
			this.stUnits[3] = "lbf/ft";
			//--- Aspen Plus Custom units for 7
			this.tUnits[7] = "F";
			this.taUnits[7] = "R";
			this.pUnits[7] = "psia";
			this.dUnits[7] = "lbmol/ft^3";
			this.vUnits[7] = "ft^3/lbmol";
			this.hUnits[7] = "Btu/lbmol";
			this.sUnits[7] = "Btu/lbmol-R";
			this.wUnits[7] = "ft/s";
			this.visUnits[7] = "lbm/ft-s";
			this.tcxUnits[7] = "Btu/h-ft-F";
			this.stUnits[7] = "lbf/ft";
			//--- Aspen Plus Custom units for 4
			this.tUnits[4] = "K";
			this.taUnits[4] = "K";
			this.pUnits[4] = "psia";
			this.dUnits[4] = "g/cm^3";
			this.vUnits[4] = "cm^3/g";
			this.hUnits[4] = "J/g";
			this.sUnits[4] = "J/g-K";
			this.wUnits[4] = "m/s";
			this.visUnits[4] = "uPa-s";
			this.tcxUnits[4] = "mW/m-K";
			this.stUnits[4] = "mN/m";
			//--- Aspen Plus Custom units for 9
			this.tUnits[9] = "C";
			this.taUnits[9] = "K";
			this.pUnits[9] = "bar";
			this.dUnits[9] = "g/cm^3";
			this.vUnits[9] = "cm^3/g";
			this.hUnits[9] = "J/g";
			this.sUnits[9] = "J/g-K";
			this.wUnits[9] = "cm/s";
			this.visUnits[9] = "centipoise";
			this.tcxUnits[9] = "mW/m-K";
		}

		/// <summary>
		/// The result is InputValue boxed as object, whether or not the IsNumeric check passes.
		/// UnitType, sRef, OldUnits and NewUnits do not affect it.
		/// </summary>
		private object UnitConvert(double InputValue, string UnitType, string sRef, string OldUnits, string NewUnits)
		{
			object UnitConvertRet = default;
			//         ********************************
			//         InputValue - value to be converted
			//         UnitType - type of unit to be converted (P, T, E, ...)
			//         sRef - reference state, normally "BAR" or default (for E only)
			//         OldUnits - unit currently associated with input value
			//         NewUnits - units that we want the input value to be converted into
			//         ********************************
			if (!CAPPUtil.IsNumeric(InputValue)) {
				UnitConvertRet = InputValue;
				return UnitConvertRet;
			}

			UnitConvertRet = InputValue;
			return UnitConvertRet;
		}

		/// <summary>
		/// Builds the path from the process's current directory, not from the assembly location. A
		/// current directory of C:\app gives C:\app\AserepFluids\.
		/// </summary>
		private void SetupDir(out string sFlPath)
		{
			string wrkFolder = "";
			//     ---------------------------------
			//     Setup working dir for DLL
			wrkFolder = Environment.CurrentDirectory;
			// Without this step, "C:\app" and "AserepFluids" would join as "C:\appAserepFluids".
			if (!wrkFolder.EndsWith(System.IO.Path.DirectorySeparatorChar)) {
				wrkFolder = wrkFolder + System.IO.Path.DirectorySeparatorChar;
			}
			sFlPath = wrkFolder + "AserepFluids";
			// The result always ends in the path separator, so callers can append a file name directly.
			if (!sFlPath.EndsWith(System.IO.Path.DirectorySeparatorChar)) {
				sFlPath = sFlPath + System.IO.Path.DirectorySeparatorChar;
			}
		}

		/// <summary>
		/// Returns either a number (the converted enthalpy difference or an error code) or a string
		/// starting with "#" when CalcProp reports an error, so callers must handle both result
		/// types. Prop1 is the input passed to both CASRDecl enthalpy calls.
		/// </summary>
		private object LatentHeat(string FluidName, string InpCode, string Units = "", object Prop1 = null, object Prop2 = null, double Prop3 = -1E+35)
		{
			dynamic retval = -1E+35;
			var outVal_1 = -1E+35;
			var outVal_2 = -1E+35;
			int iret1 = -999;
			int iret2 = -999;
			string OutCode = InpCode;
			// Prop1 and Prop2 are passed by ref, so whatever CalcProp leaves in Prop1 is what the
			// two CASRDecl calls receive.
			CalcProp(FluidName, InpCode, ref OutCode, Units, ref Prop1, ref Prop2, Prop3);
			// retval still holds -1E+35 here. The shared ierr and herr fields are read right after
			// CalcProp, so they reflect whatever that call left.
			if (CheckCalcPropError(retval, ierr) == true) {
				return Trim2(herr);
			}

			InpCode = InpCode.ToUpperInvariant().Trim();
			// LATENT - Latent heat
			iret1 = CASRDecl.h_B_T(FluidName, (dynamic)Prop1, ref outVal_2);
			iret2 = CASRDecl.h_D_T(FluidName, (dynamic)Prop1, ref outVal_1);
			// When both calls fail, iret1 wins; for example, iret1 = 0 and iret2 = 12 set ierr to
			// 12 and retval to -2999988.
			if (iret1 != 0 || iret2 != 0) {
				if (iret1 != 0) {
					ierr = iret1;
				} else {
					ierr = iret2;
				}
				retval = -3000000L + ierr;
			} else {
				ierr = 0L;
				// Takes the h_D_T value minus the h_B_T value, for example 400 - 150 = 250, before
				// ConvertUnits applies the requested Units under the "-H" code.
				retval = outVal_1 - outVal_2;
				retval = ConvertUnits("-H", Units, FluidName, retval, 0);
			}

			return retval;
		}
	}
}
