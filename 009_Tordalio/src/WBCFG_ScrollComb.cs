/*
 * Prepares a call to the TordalioDLL scroll-combination routine for one circuit. The constructor
 * fills the BelraNex input with the circuit's compressor count, the given index, the series and
 * edition codes and up to ten compressor types. Execute calls the routine and stores its result
 * code in error. Input is public, so callers can adjust it before Execute.
 */
using System;
using BelraNex;

namespace Tordalio
{
    public class WBCFG_ScrollComb : TordalioFunction
    {

	
	
		public BelraNex.WBCFG_ScrollComb_Input Input {get; set;} 
							  = new BelraNex.WBCFG_ScrollComb_Input();

		public BelraNex.WBCFG_ScrollComb_Output Output {get; set;} 
										= new BelraNex.WBCFG_ScrollComb_Output();

		public WBCFG_ScrollComb(CalculationInput input, GlobalOptions options,
			int circleno, int compridx)
		{
			// circleno 1 selects NumbOfCompr1. Any other value selects NumbOfCompr2.
			Input.i_Comb   = circleno == 1 ? 
				input.NumbOfCompr1:input.NumbOfCompr2;
			Input.i_NC     = compridx;
			Input.i_Serie  = Tordalio.Converter.SeriesNo(input, false);
			Input.i_CC     = Tordalio.Converter.EditionDLL(options.CountryGroup, options.UserGroup, options.CountryCode);
			for (int k=0; k<10; ++k)
			{
				Input.i_TTyp[k] = "";
				// Only slots below compridx are filled, and never more than ten. For example,
				// compridx 3 fills slots 0 to 2 and leaves slots 3 to 9 as "".
				if (Input.i_NC > k)
				{
					CalculationInput.selpercomprdata pomSelPerComprRec = 
						input.GetSelPerCompr(k, circleno);
					if (pomSelPerComprRec.Ctype != null)
					{
						Input.i_TTyp[k] = pomSelPerComprRec.Ctype;
					}
				}
			}
		}
		protected override void Execute()
		{
			this.Output = TordalioDLL.WBCFG_ScrollComb(Input);

			this.error = this.Output.result;
		}
	}
}
