/*
 * Builds the BelraNex input for the TordalioDLL SEER coefficient routine and runs it, storing the
 * result code in error. The constructor copies the weight and the two temperatures of four
 * operating points, the compressor types of up to two circuits, and the liquid, subcooling,
 * cooling, motor and FC values. ErrorText, Hint1 and Hint2 read from Output, which Execute
 * replaces.
 */
using System;
using BelraNex;

namespace Tordalio
{
    public class WBSEER_SEERCoefficient : TordalioFunction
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

	
	
		private BelraNex.WBSEER_SEERCoefficient_Input Input {get; set;} 
							  = new BelraNex.WBSEER_SEERCoefficient_Input();

		public BelraNex.WBSEER_SEERCoefficient_Output Output {get; set;} 
										= new BelraNex.WBSEER_SEERCoefficient_Output();

		public WBSEER_SEERCoefficient(CalculationInput input, GlobalOptions options)
		{
			Input.i_RPath  = GlobalOptions.PathToRefrigerantFiles;
			Input.i_NPath  = GlobalOptions.PathToNameplateFiles;
			Input.i_Flags  = input.Flags;
			Input.i_Modul  = (int)input.ModulID;
			Input.i_CC     = Tordalio.Converter.EditionDLL(options.CountryGroup, options.UserGroup, options.CountryCode);
			Input.i_Ref    = Tordalio.Converter.Ref(input.Refrigerant, false);
			Input.i_Serie  = Tordalio.Converter.SeriesNo(input, false);
			// i_M is 1 for ESEER, 2 for IPLV and 0 for any other calculation method.
			Input.i_M      = 0;
			if (input.CalcMethod == enCalcMethod.ESEER)
			{
				Input.i_M      = 1;
			}
			if (input.CalcMethod == enCalcMethod.IPLV)
			{
				Input.i_M      = 2;
			}
			// i_CH is 2 for a water-cooled chiller and 1 for every other usage type.
			Input.i_CH     = input.UsageType == enUsageType.ChillerWC?2:1;
			// Exactly four operating points are read, so SelPerOpPoints must hold at least four
			// entries in every mode.
			for (int k=0; k<4; ++k)
			{
				Input.i_WFAry[k] = input.SelPerOpPoints[k].Wght;
				Input.i_T0Ary[k] = input.SelPerOpPoints[k].Temp0;
				Input.i_TIAry[k] = input.SelPerOpPoints[k].TempCA;
			}
			if (input.ModePAR)
			{
				Input.i_NC1    = input.NumbOfCompr1;
				// At most four types per circuit are sent. For example, NumbOfCompr1 = 6 still
				// sends only slots 0 to 3, while i_NC1 reports 6.
				for (int k=0; k<Input.i_NC1 && k<4; ++k)
				{
					CalculationInput.selpercomprdata pomSelPerComprRec = 
						input.GetSelPerCompr(k, 1);
					if (pomSelPerComprRec.Ctype != null)
					{
						Input.i_TypAry1[k] = pomSelPerComprRec.Ctype;
					}
				}
				Input.i_NC2    = input.NumbOfCompr2;
				for (int k=0; k<Input.i_NC2 && k<4; ++k)
				{
					CalculationInput.selpercomprdata pomSelPerComprRec = 
						input.GetSelPerCompr(k, 2);
					if (pomSelPerComprRec.Ctype != null)
					{
						Input.i_TypAry2[k] = pomSelPerComprRec.Ctype;
					}
				}
			}
			else
			{
				// Outside PAR mode there is one compressor in circuit 1 and none in circuit 2.
				Input.i_NC1       = 1;
				Input.i_TypAry1[0]  = input.ComprType;
				Input.i_NC2       = 0;
			}
			Input.i_Alt    = (int)input.TempDiffCondMode;
			Input.i_DT     = input.TempDiffCond;
			Input.i_TS     = input.TempSuction;
			Input.i_TM     = Tordalio.Converter.TMDLLNo(input);
			// The same liquid temperature is used at all four points.
			Input.i_TLAry  = new double[4]{input.TempLiquid,
												 input.TempLiquid,
												 input.TempLiquid,
												 input.TempLiquid};
			Input.i_TLC    = input.TempLiquidSubc;
			// i_TME is 2 either way. Only the ECO subcooling method passes TempLiquidSubc as
			// i_TLCE, and every other method sends 0.
			if (input.SubcMethod == enSubcMethod.ECO)
			{
				Input.i_TME    = 2;
				Input.i_TLCE   = input.TempLiquidSubc;
			}
			else
			{
				Input.i_TME    = 2;
				Input.i_TLCE   = 0.0;
			}
			Input.i_TOC    = Tordalio.Converter.AddCoolingNo(input.CoolingMethod);
			Input.i_TOL    = input.TempMaxDischrg;
			Input.i_TN     = input.TempUsefSuperh;
			Input.i_PDE    = 0.0;
			Input.i_PDC    = 0.0;
			Input.i_Freq   = (int)input.PowerFrequence;
			Input.i_OV     = input.MotorVoltage;
			Input.i_FCF    = input.FCMotorFrequence;
			Input.i_FCV    = input.FCVoltage;
			Input.i_FCOF   = input.FCPowerFrequence;
			Input.i_FCMV   = input.FCMaxVoltage;
			Input.i_OP     = Tordalio.Converter.OpModeDLLNo(input, false);
			Input.i_SP     = System.Convert.ToSingle(input.ComprRPM);
		}
		protected override void Execute()
		{
			this.Output = TordalioDLL.WBSEER_SEERCoefficient(Input);

			this.error = this.Output.result;
		}
	}
}
