/*
 * Wraps the TordalioDLL interchange routine. The constructor fills the BelraNex input record
 * directly from the calculation input, with no intermediate fields, and Execute calls the routine
 * and stores its result code in error. ErrorText, Hint1 and Hint2 read straight from Output, so
 * before Execute they show the defaults of a newly created output record.
 */
using System;
using BelraNex;

namespace Tordalio
{
    public class WBCFG_Interchange : TordalioFunction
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

	
	
		private BelraNex.WBCFG_Interchange_Input Input {get; set;} 
							  = new BelraNex.WBCFG_Interchange_Input();

		public BelraNex.WBCFG_Interchange_Output Output {get; set;} 
										= new BelraNex.WBCFG_Interchange_Output();

		public WBCFG_Interchange(CalculationInput input, int oppoint)
		{
			Input.i_RPath  = GlobalOptions.PathToRefrigerantFiles;
			Input.i_Flags  = input.Flags;
			Input.i_Module = (int)input.ModulID;
			Input.i_Ref    = Tordalio.Converter.Ref(input.Refrigerant, false);
			// oppoint counts from 1: in PAR mode, point 1 reads SelPerOpPoints[0], and a value of
			// 0 would be out of range. Outside PAR mode oppoint is ignored.
			if (input.ModePAR)
			{
				Input.i_T0     = input.SelPerOpPoints[oppoint-1].Temp0;
			}
			else
			{
				Input.i_T0     = input.Temp0;
			}
			if (input.ModePAR)
			{
				Input.i_TC     = input.SelPerOpPoints[oppoint-1].TempCA;
			}
			else
			{
				Input.i_TC     = input.TempCond;
			}
			// Superheat, suction and liquid temperatures are taken from the calculation input
			// whatever the mode, with no per-point values.
			Input.i_TN     = input.TempUsefSuperh;
			Input.i_T2     = input.TempSuction;
			Input.i_TL1    = input.TempLiquid;
		}
		protected override void Execute()
		{
			this.Output = TordalioDLL.WBCFG_Interchange(Input);

			this.error = this.Output.result;
		}
	}
}
