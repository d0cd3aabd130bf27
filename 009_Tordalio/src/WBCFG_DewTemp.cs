/*
 * Wraps a single call to the TordalioDLL dew-temperature routine. The constructor takes the
 * evaporating, condensing and liquid temperatures, the flags, the module and the refrigerant code
 * from the calculation input. Execute copies them into a BelraNex input record, calls the routine,
 * stores the result code in error and sets O_T0D only on success. The I_ setters can override any
 * input before Execute runs.
 */
using System;
using BelraNex;

namespace Tordalio
{
    public class WBCFG_DewTemp : TordalioFunction
    {
		private int     i_Flags;          
		private int     i_Module;         
		private double  i_T0;             
		private double  i_TC;             
		private double  i_TL;             
		private double  o_T0D;   

		private string  i_RPath  = GlobalOptions.PathToRefrigerantFiles;
		private string  i_Ref    = "";

		
	
	public string I_RPath
	 {
		 get {return i_RPath;}
		 set {i_RPath=value;}
	 }

	public int I_Flags
	 {
		 get {return i_Flags;}
		 set {i_Flags=value;}
	 }

	public int I_Module
	 {
		 get {return i_Module;}
		 set {i_Module=value;}
	 }

	public string I_Ref
	 {
		 get {return i_Ref;}
		 set {i_Ref=value;}
	 }

	public double I_T0
	 {
		 get {return i_T0;}
		 set {i_T0=value;}
	 }

	public double I_TC
	 {
		 get {return i_TC;}
		 set {i_TC=value;}
	 }

	public double I_TL
	 {
		 get {return i_TL;}
		 set {i_TL=value;}
	 }

	public double O_T0D
	 {
		 get {return o_T0D;}
	 }
	
	
		private BelraNex.WBCFG_DewTemp_Input Input {get; set;} 
							  = new BelraNex.WBCFG_DewTemp_Input();

		public BelraNex.WBCFG_DewTemp_Output Output {get; set;} 
										= new BelraNex.WBCFG_DewTemp_Output();

		public WBCFG_DewTemp(CalculationInput input)
		{
			i_Flags  = input.Flags;
			i_Module = (int)input.ModulID;
			i_Ref    = Tordalio.Converter.Ref(input.Refrigerant, false);
			// In PAR, EER or ACP mode both temperatures come from the first selected operating
			// point, so SelPerOpPoints must then have at least one entry. In any other mode the
			// single-point Temp0 and TempCond are used.
			if (input.ModePAR || input.ModeEER || input.ModeACP)
			{
				i_T0     = input.SelPerOpPoints[0].Temp0;
				i_TC     = input.SelPerOpPoints[0].TempCA;
			}
			else
			{
				i_T0     = input.Temp0;
				i_TC     = input.TempCond;
			}
			i_TL     = input.TempLiquid;

		}
		protected override void Execute()
		{
			Input.i_RPath  = i_RPath; 
			Input.i_Flags  = i_Flags;         
			// ACP is mapped to OS only at call time. The stored i_Module, and so I_Module, still
			// reads ACP.
			Input.i_Module = (i_Module == (int)enModulID.ACP)?(int)enModulID.OS:i_Module;        
			Input.i_Ref    = i_Ref;            
			Input.i_T0     = i_T0;             
			Input.i_TC     = i_TC;             
			Input.i_TL     = i_TL;             

			this.Output = TordalioDLL.WBCFG_DewTemp(Input);

			error = this.Output.result;

			// When the result code is not zero, O_T0D keeps its previous value, which is 0 before
			// the first successful run.
			if (error == 0)
			{
				o_T0D   = Output.o_T0D;        
			}
		}
	}
}
