namespace Tordalio
{
    using BelraNex;

    /// <summary>
    /// Lists the motor sizes the engine offers for one compressor type at the power frequency of
    /// the input. No options are given, so the engine's default edition (0) applies.
    /// </summary>
    public class SACP_GetMotorList : TordalioFunction
    {
        public SACP_GetMotorList(CalculationInput input, string compr)
        {
            this.Input.i_NPath = GlobalOptions.PathToNameplateFiles;
            this.Input.i_Typ = compr;
            this.Input.i_Freq = (int)input.PowerFrequence;
        }

        /// <summary>
        /// Motor sizes for the compressor at position index of the pack; all compressors of a pack
        /// are of the pack's compressor type.
        /// </summary>
        public SACP_GetMotorList(CalculationInput input, int index)
            : this(input, input.ComprType)
        {
        }

        protected override void Execute()
        {
            this.Output = TordalioDLL.SACP_GetMotorList(this.Input);
            base.error = this.Output.result;
        }

        public SACP_GetMotorList_Input Input { get; set; } = new SACP_GetMotorList_Input();

        public SACP_GetMotorList_Output Output { get; set; } = new SACP_GetMotorList_Output();
    }
}
