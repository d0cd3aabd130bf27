/*
 * Runs the TordalioDLL SEPR coefficient routine on seven capacity and power pairs supplied by the
 * caller, along with flags, an operation type and a fixed i_DF of 0.25. Execute stores the
 * returned result code in error.
 */
using System;
using BelraNex;

namespace Tordalio
{
    public class WBSEPR_SEPRCoefficient : TordalioFunction
    {
		public BelraNex.WBSEPR_SEPRCoefficient_Input Input {get; set;} 
							  = new BelraNex.WBSEPR_SEPRCoefficient_Input();

		public BelraNex.WBSEPR_SEPRCoefficient_Output Output {get; set;} 
										= new BelraNex.WBSEPR_SEPRCoefficient_Output();

		public WBSEPR_SEPRCoefficient(CalculationInput input, 
			GlobalOptions options, 
			BelraNex.WBSEPR_SEPRCoefficient_Input_QPArray[] QPArray)
		{
			Input.i_Flags  = input.Flags;
			// i_Op is 2 for low-temperature usage and 1 otherwise.
			Input.i_Op     = input.UsageType == enUsageType.LowTemp? 2:1;
			Input.i_DF = 0.25;
			// Q0 and PE are copied pair by pair into the existing input slots. QPArray must
			// therefore have at least seven entries, and any beyond seven are ignored.
			for (int k=0; k<7; ++k)
			{
				Input.i_QPArray[k].Q0 = QPArray[k].Q0;
				Input.i_QPArray[k].PE = QPArray[k].PE;
			}
		}
		protected override void Execute()
		{
			this.Output = TordalioDLL.WBSEPR_SEPRCoefficient(Input);

			this.error = this.Output.result;
		}
	}
}
