/*
 * Builds the BelraNex input for the TordalioDLL polynomial calculation from the calculation input
 * and the global options. Paths, flags, method, module, series, edition, refrigerant,
 * temperatures, motor and FC values are copied or converted. Execute then calls the routine and
 * stores its result code in error. i_Set is always 0.
 */
using System;
using BelraNex;

namespace Tordalio
{
    public class WBPOLY_PolyCalc : TordalioFunction
    {
		public BelraNex.WBPOLY_PolyCalc_Input Input {get; set;} 
							  = new BelraNex.WBPOLY_PolyCalc_Input();

		public BelraNex.WBPOLY_PolyCalc_Output Output {get; set;} 
										= new BelraNex.WBPOLY_PolyCalc_Output();

		public WBPOLY_PolyCalc(CalculationInput input, GlobalOptions options)
		{
			Input.i_RPath  = GlobalOptions.PathToRefrigerantFiles;
			Input.i_NPath  = GlobalOptions.PathToNameplateFiles;
			Input.i_Flags  = input.Flags;
			Input.i_Method = (int)input.Method;
			Input.i_Modul  = (int)input.ModulID;
			Input.i_Serie  = Tordalio.Converter.SeriesNo(input, false); 
			Input.i_Set    = 0;
			Input.i_Typ    = input.ComprType;
			Input.i_CC     = Tordalio.Converter.EditionDLL(options.CountryGroup, options.UserGroup, options.CountryCode);
			Input.i_Ref    = Tordalio.Converter.Ref(input.Refrigerant, false);
			Input.i_TS     = input.TempSuction;
			Input.i_TL     = input.TempLiquid;
			Input.i_TLC    = input.TempLiquidSubc;
			Input.i_TM     = Tordalio.Converter.TMDLLNo(input);
			Input.i_TN     = input.TempUsefSuperh;
			Input.i_NET    = input.MotorID;
			Input.i_DS     = (int)input.MotorDesign;
			Input.i_OV     = input.MotorVoltage;
			Input.i_FI     = (int)input.FCType;
			Input.i_FCV    = input.FCVoltage;
			Input.i_FCOF   = input.FCPowerFrequence;
			Input.i_FCMV   = input.FCMaxVoltage;
			Input.i_OP     = Tordalio.Converter.OpModeDLLNo(input, false);
			// For CS modules of series CSVH or CSVW, i_CR holds the absolute FC motor frequency
			// and i_FCF holds the FC power frequency. Every other case uses the absolute CapReg
			// and the FC motor frequency. For example, a CapReg of -50 sends 50.
			if (input.ModulID == enModulID.CS)
			{
				if (input.Series == enSeries.CS_CSVH || 
				    input.Series == enSeries.CS_CSVW)
				{
					Input.i_CR     = System.Math.Abs(input.FCMotorFrequence);
					Input.i_FCF    = input.FCPowerFrequence;
				}
				else
				{
					Input.i_CR     = System.Math.Abs(input.CapReg);
					Input.i_FCF    = input.FCMotorFrequence;
				}
			}
			else
			{
				Input.i_CR     = System.Math.Abs(input.CapReg);
				Input.i_FCF    = input.FCMotorFrequence;
			}
			// OHK without an individual drive sends MotorRPM as the speed. Every other case sends
			// ComprRPM.
			if (input.ModulID == enModulID.OHK && input.DriveIndiv == false)
			{
				Input.i_MS     = System.Convert.ToSingle(input.MotorRPM);
			}
			else
			{
				Input.i_MS     = System.Convert.ToSingle(input.ComprRPM);
			}
		}


		protected override void Execute()
		{
			this.Output = TordalioDLL.WBPOLY_PolyCalc(Input);

			this.error = this.Output.result;
		}
	}
}
