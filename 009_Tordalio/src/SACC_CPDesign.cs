namespace Tordalio
{
    using BelraNex;

    /// <summary>
    /// Picks the motor coupling for one open compressor of type compr at cooling capacity q and
    /// the operating temperatures of the input; o_P is the shaft power it must carry.
    /// </summary>
    public class SACC_CPDesign : TordalioFunction
    {
        public SACC_CPDesign(CalculationInput input, GlobalOptions options, string compr, double q)
        {
            this.Input.i_RPath = GlobalOptions.PathToRefrigerantFiles;
            this.Input.i_Flags = input.Flags;
            this.Input.i_Ref = Converter.Ref(input.Refrigerant, false);
            this.Input.i_Typ = compr;
            this.Input.i_Q = q;
            this.Input.i_T0 = input.Temp0;
            this.Input.i_TC = input.TempCond;
        }

        protected override void Execute()
        {
            this.Output = TordalioDLL.SACC_CPDesign(this.Input);
            base.error = this.Output.result;
        }

        public SACC_CPDesign_Input Input { get; set; } = new SACC_CPDesign_Input();

        public SACC_CPDesign_Output Output { get; set; } = new SACC_CPDesign_Output();

        public string ErrorText
        {
            get { return this.Output.o_Err; }
        }
    }
}
