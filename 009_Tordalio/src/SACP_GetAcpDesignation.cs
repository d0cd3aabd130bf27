namespace Tordalio
{
    using BelraNex;

    /// <summary>
    /// Asks the engine for the designation of the ACP pack built from the compressor count and
    /// type of the input.
    /// </summary>
    public class SACP_GetAcpDesignation : TordalioFunction
    {
        public SACP_GetAcpDesignation(CalculationInput input, GlobalOptions options)
        {
            this.Input.i_Flags = input.Flags;
            this.Input.i_Typ = input.ComprType;
            this.Input.i_NC = input.AcpCompressorCount;
            this.Input.i_Ref = Converter.Ref(input.Refrigerant, false);
        }

        protected override void Execute()
        {
            this.Output = TordalioDLL.SACP_GetAcpDesignation(this.Input);
            base.error = this.Output.result;
        }

        public SACP_GetAcpDesignation_Input Input { get; set; } = new SACP_GetAcpDesignation_Input();

        public SACP_GetAcpDesignation_Output Output { get; set; } = new SACP_GetAcpDesignation_Output();
    }
}
