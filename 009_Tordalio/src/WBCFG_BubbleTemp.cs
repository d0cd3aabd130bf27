/*
 * Wraps a single call to the TordalioDLL bubble-temperature routine. The constructor copies the
 * flags, the module, the converted refrigerant code and the given temperature into private fields.
 * Execute moves those fields into a BelraNex input record, makes the call, stores the result code
 * in error and reads o_TCB only when that code is zero. The I_ properties let callers change
 * inputs between construction and Execute, and O_TCB exposes the result afterwards.
 */
using System;
using BelraNex;

namespace Tordalio
{
    public class WBCFG_BubbleTemp : TordalioFunction
    {
		private int     i_Flags;          
		private int     i_Module;         
		private double  i_TC;             
		private double  o_TCB;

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

	public double I_TC
	 {
		 get {return i_TC;}
		 set {i_TC=value;}
	 }

	public double O_TCB
	 {
		 get {return o_TCB;}
	 }
	
	
		private BelraNex.WBCFG_BubbleTemp_Input Input {get; set;} 
							  = new BelraNex.WBCFG_BubbleTemp_Input();

		public BelraNex.WBCFG_BubbleTemp_Output Output {get; set;} 
										= new BelraNex.WBCFG_BubbleTemp_Output();

		public WBCFG_BubbleTemp(CalculationInput input, double tc)
		{
			i_Flags  = input.Flags;
			i_Module = (int)input.ModulID;
			// LH and LSH are sent to the routine as VELVORA. Every other module id is passed on
			// unchanged.
			if (input.ModulID == enModulID.LH || input.ModulID == enModulID.LSH)
			{
				i_Module = (int)enModulID.VELVORA;  // bccfg module for LH is comcp
			}
			i_Ref    = Tordalio.Converter.Ref(input.Refrigerant, false);
			i_TC     = tc;
		}
		protected override void Execute()
		{
			Input.i_RPath  = i_RPath; 
			Input.i_Flags  = i_Flags;         
			Input.i_Module = i_Module;        
			Input.i_Ref    = i_Ref;            
			Input.i_TC     = i_TC;            

			this.Output = TordalioDLL.WBCFG_BubbleTemp(Input);

			error = this.Output.result;

			// When the result code is not zero, O_TCB keeps its previous value, which is 0 if no
			// call has succeeded yet.
			if (error == 0)
			{
				o_TCB   = Output.o_TCB;        
			}
		}
	}
}
