/*
 * Builds the BelraNex input record for the TordalioDLL package routine from the calculation input,
 * the global options, a circuit number, an operating-point number and a partly prepared package
 * input. Execute passes the record to the routine and stores the returned result code in error.
 * Input is public and settable, so callers can still change fields between construction and
 * Execute. ErrorText, Hint1 and Hint2 read from Output and describe the latest call only after
 * Execute has replaced it.
 */
using System;
using BelraNex;

namespace Tordalio
{
    public class WBCFG_Package : TordalioFunction
    {



	public string ErrorText
	 {
		 get {return this.Output.o_Err;}
	 }

	public int Hint1
	 {
		 get {return this.Output.o_Hint1;}
	 }

	public int Hint2
	 {
		 get {return this.Output.o_Hint2;}
	 }
		public BelraNex.WBCFG_Package_Input Input {get; set;} 
			      = new BelraNex.WBCFG_Package_Input();

		public BelraNex.WBCFG_Package_Output Output {get; set;} 
				        = new BelraNex.WBCFG_Package_Output();

		/// <summary>
		/// The field assignments run top to bottom, and some later steps overwrite earlier ones:
		/// the flags from pkginput replace those from input, and the FIExternal check replaces
		/// i_Alt.
		/// </summary>
		public WBCFG_Package(CalculationInput input, GlobalOptions options, int circle, int oppoint, BelraNex.WBCFG_Package_Input pkginput)
		{
			Input.i_RPath  = GlobalOptions.PathToRefrigerantFiles;
			Input.i_NPath  = GlobalOptions.PathToNameplateFiles;
			Input.i_Flags  = input.Flags;
			Input.i_Mode   = (int)input.Method;
			Input.i_Modul  = (int)input.ModulID;
			Input.i_Serie  = Tordalio.Converter.SeriesNo(input, true);
			Input.i_CC     = Tordalio.Converter.EditionDLL(options.CountryGroup, options.UserGroup, options.CountryCode);
			// For VELVORA with capacity preselection the edition code is forced to zero.
			if (input.ModulID == enModulID.VELVORA && input.Flags_PreselCapa == true)
			{
				Input.i_CC     = 0;
			}
			// In PAR mode all ten compressor slots are first reset to an empty type, zero part and
			// false. Only the first i_NC slots of the chosen circuit are then filled.
			if (input.ModePAR)
			{
				for (int k=0; k<10; ++k)
				{
					Input.i_TTyp[k] = "";
					Input.i_Part[k] = 0.0f;
					Input.i_BCR[k]  = false;
					// i_NC is set again on each pass, but always to the same value. If circle is
					// neither 1 nor 2, i_NC is not set and all ten slots stay empty.
					if (circle == 1)
					{
						Input.i_NC = input.NumbOfCompr1;
						if (Input.i_NC > k)
						{
							CalculationInput.selpercomprdata pomSelPerComprRec = 
								input.GetSelPerCompr(k, circle);
							// When a compressor record has no type, its slot keeps "" while its
							// part and InclCR flag are still copied.
							if (pomSelPerComprRec.Ctype != null)
							{
								Input.i_TTyp[k]   = pomSelPerComprRec.Ctype;
							}
							Input.i_Part[k] = (float)pomSelPerComprRec.Part;
							Input.i_BCR[k]  = pomSelPerComprRec.InclCR;
						}
					}
					if (circle == 2)
					{
						Input.i_NC = input.NumbOfCompr2;
						if (Input.i_NC > k)
						{
							CalculationInput.selpercomprdata pomSelPerComprRec = 
								input.GetSelPerCompr(k, circle);
							if (pomSelPerComprRec.Ctype != null)
							{
								Input.i_TTyp[k]   = pomSelPerComprRec.Ctype;
							}
							Input.i_Part[k] = (float)pomSelPerComprRec.Part;
							Input.i_BCR[k]  = pomSelPerComprRec.InclCR;
						}
					}
				}
			}
			else
			{
				// Outside PAR mode the package is treated as one compressor of ComprType carrying
				// the whole share, 100.
				Input.i_NC       = 1;
				Input.i_TTyp[0]  = input.ComprType;
				Input.i_Part[0]  = System.Convert.ToSingle(100);
			}
			Input.i_Ref    = Tordalio.Converter.Ref(input.Refrigerant, false);
			Input.i_Q      = input.Capacity;
			Input.i_Alt    = Tordalio.Converter.EqualOrIndivSteps(input, circle);
			// An external FI power control forces i_Alt to 1, whatever EqualOrIndivSteps returned.
			if (input.PowerCtrlType == enPowCtrlType.FIExternal)
			{
				Input.i_Alt = 1;
			}
			// oppoint 0 means the single-point temperatures. Any other value counts from 1 into
			// SelPerOpPoints.
			if (oppoint == 0)
			{
				Input.i_T0     = input.Temp0;
				Input.i_TC     = input.TempCond;
			}
			else
			{
				Input.i_T0     = input.SelPerOpPoints[oppoint-1].Temp0;
				if (input.ModeEER)
				{
					// In EER mode the condensing temperature is the point's TempCA plus
					// TempDiffCond. For example, a TempCA of 35 with a TempDiffCond of 10 gives
					// i_TC = 45.
					Input.i_TC = input.SelPerOpPoints[oppoint-1].TempCA + input.TempDiffCond;
				}
				else
				{
					Input.i_TC     = input.SelPerOpPoints[oppoint-1].TempCA;
				}
			}
			Input.i_TS     = input.TempSuction;

			// These five values come from the caller's package input rather than the calculation
			// input. i_Flags here replaces the flags copied from input earlier.
			Input.i_Flags  = pkginput.i_Flags;
			Input.i_Method = pkginput.i_Method;
			Input.i_TM     = pkginput.i_TM;
			Input.i_TL     = pkginput.i_TL;
			Input.i_TLC    = pkginput.i_TLC;
			// For every refrigerant except R717, oil cooling follows CoolingMethod with
			// TempMaxDischrg as its limit. For R717 the external oil cooling method is passed as
			// its integer value, and the limit depends on it, with 0 for any method other than the
			// two listed.
			if (input.Refrigerant != enRef.R717)
			{
				Input.i_TOC    = Tordalio.Converter.AddCoolingNo(input.CoolingMethod);
				Input.i_TOL    = input.TempMaxDischrg;
			}
			else
			{
				Input.i_TOC = (int)input.ExternalOilCoolingMethod;
				switch (input.ExternalOilCoolingMethod)
				{
					case enExternalOilCooling.MaxGasTemp:
						Input.i_TOL = input.ExternalOilCoolingMaxGasTemp;
						break;
					case enExternalOilCooling.OilInjectionTemp:
						Input.i_TOL = input.ExternaltOilCoolingOilInjectionTemp;
						break;
					default:
						Input.i_TOL = 0;
						break;
				}
			}
			Input.i_TN     = input.TempUsefSuperh;
			Input.i_PDE    = 0.0;
			Input.i_PDC    = 0.0;
			// The motor series is sent only when capacity preselection is on. Otherwise 0 is sent.
			Input.i_Mot    = (input.Flags_PreselCapa == true)?
				(int)input.MotorSeries:0;
			Input.i_Freq   = (int)input.PowerFrequence;
			Input.i_OV     = input.MotorVoltage;
			Input.i_FCF    = input.FCMotorFrequence;
			Input.i_FCV    = input.FCVoltage;
			Input.i_FCOF   = input.FCPowerFrequence;
			Input.i_FCMV   = input.FCMaxVoltage;
			Input.i_OP     = Tordalio.Converter.OpModeDLLNo(input, false);
			Input.i_SP     = System.Convert.ToSingle(input.ComprRPM);
			// i_FI is 2 for an external FI power control and 0 for None or any other type.
			switch (input.PowerCtrlType)
			{
				case enPowCtrlType.None:
				default:
				{
					Input.i_FI     = 0;
					break;
				}
				case enPowCtrlType.FIExternal:
				{
					Input.i_FI     = 2;
					break;
				}
			}
		}
		protected override void Execute()
		{
			this.Output = TordalioDLL.WBCFG_Package(Input);

			this.error = this.Output.result;
		}
	}
}
