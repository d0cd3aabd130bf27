namespace Tordalio
{
    using BelraNex;

    /// <summary>
    /// Picks an oil separator for one compressor of type compr with refrigerant mass flow m and
    /// swept volume flow vol at the operating temperatures of the input.
    /// </summary>
    public class SACC_OSDesign : TordalioFunction
    {
        public SACC_OSDesign(CalculationInput input, GlobalOptions options, string compr, double m, double vol)
        {
            this.Input.i_Flags = input.Flags;
            this.Input.i_Ref = Converter.Ref(input.Refrigerant, false);
            this.Input.i_Typ = compr;
            this.Input.i_T0 = input.Temp0;
            this.Input.i_TC = input.TempCond;
            this.Input.i_M = m;
            this.Input.i_VOL = vol;
        }

        protected override void Execute()
        {
            this.Output = TordalioDLL.SACC_OSDesign(this.Input);
            base.error = this.Output.result;
        }

        public SACC_OSDesign_Input Input { get; set; } = new SACC_OSDesign_Input();

        public SACC_OSDesign_Output Output { get; set; } = new SACC_OSDesign_Output();

        public string ErrorText
        {
            get { return this.Output.o_Err; }
        }
    }
}
