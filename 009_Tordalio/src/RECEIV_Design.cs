namespace Tordalio
{
    using BelraNex;

    /// <summary>
    /// Sizes liquid receivers for a cooling capacity q at the operating temperatures of the input;
    /// fill is the refrigerant mass to hold (0: the engine derives it from the capacity).
    /// </summary>
    public class RECEIV_Design : TordalioFunction
    {
        public RECEIV_Design(CalculationInput input, GlobalOptions options, double q, double fill)
        {
            this.Input.i_RPath = GlobalOptions.PathToRefrigerantFiles;
            this.Input.i_Flags = input.Flags;
            this.Input.i_Ref = Converter.Ref(input.Refrigerant, false);
            this.Input.i_Q = q;
            this.Input.i_T0 = input.Temp0;
            this.Input.i_TC = input.TempCond;
            this.Input.i_TL = input.TempLiquid;
            this.Input.i_Fill = fill;
        }

        protected override void Execute()
        {
            this.Output = TordalioDLL.RECEIV_Design(this.Input);
            base.error = this.Output.result;
        }

        public RECEIV_Design_Input Input { get; set; } = new RECEIV_Design_Input();

        public RECEIV_Design_Output Output { get; set; } = new RECEIV_Design_Output();

        public string ErrorText
        {
            get { return this.Output.o_Err; }
        }
    }
}
