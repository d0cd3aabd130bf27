/*
 * Runs the TordalioDLL SEER constants routine with the given flags and fixed i_M and i_CH values
 * of 1, then stores its result code in error.
 */
using System;
using BelraNex;

namespace Tordalio
{
    public class WBSEER_SEERConstants : TordalioFunction
    {
		public BelraNex.WBSEER_SEERConstants_Input Input {get; set;} 
							  = new BelraNex.WBSEER_SEERConstants_Input();

		public BelraNex.WBSEER_SEERConstants_Output Output {get; set;} 
										= new BelraNex.WBSEER_SEERConstants_Output();

		public WBSEER_SEERConstants(CalculationInput input)
		{
			Input.i_Flags  = input.Flags;
			Input.i_M      = 1;
			Input.i_CH     = 1;
		}
		protected override void Execute()
		{
			this.Output = TordalioDLL.WBSEER_SEERConstants(Input);

			this.error = this.Output.result;
		}
	}
}
