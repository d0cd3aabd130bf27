/*
 * Wraps one engine call that designs an ACP compressor pack. The constructor copies the paths,
 * edition, refrigerant, temperatures, compressor count and electrical data into Input; Invoke from
 * the base class runs Execute, which replaces Output and stores the engine's result code. The
 * getters then read the first element of the returned table.
 */
namespace Tordalio
{
    using BelraNex;

    /// <summary>
    /// Designs an ACP compressor pack for the operating conditions of the input. With capTab the
    /// current capacity table point is sent instead of the user's capacity preselection.
    /// ErrorText and the hints are those of the first result.
    /// </summary>
    public class SACP_Design : TordalioFunction
    {
        public SACP_Design(CalculationInput input, GlobalOptions options, bool capTab)
        {
            // The paths are static settings, so every instance sends the same refrigerant and
            // nameplate folders.
            this.Input.i_RPath = GlobalOptions.PathToRefrigerantFiles;
            this.Input.i_NPath = GlobalOptions.PathToNameplateFiles;
            this.Input.i_Flags = input.Flags;
            this.Input.i_CC = Converter.EditionDLL(options.CountryGroup, options.UserGroup, options.CountryCode);
            this.Input.i_Ref = Converter.Ref(input.Refrigerant, false);
            this.Input.i_Typ = input.ComprType;
            this.Input.i_Q = capTab ? 0 : input.Capacity;
            this.Input.i_T0 = input.Temp0;
            this.Input.i_TC = input.TempCond;
            this.Input.i_TS = input.TempSuction;
            this.Input.i_TL = input.TempLiquid;
            this.Input.i_TAmb = input.AcpOilCoolerCoolantInletTemp;
            this.Input.i_NC = input.AcpCompressorCount;
            this.Input.i_OV = input.MotorVoltage;
            this.Input.i_Freq = (int)input.PowerFrequence;
        }

        protected override void Execute()
        {
            // Execute replaces Output as a whole, so First and the getters below reflect only the
            // last call; before Invoke they read the freshly constructed default output.
            this.Output = TordalioDLL.SACP_Design(this.Input);
            base.error = this.Output.result;
        }

        public SACP_Design_Input Input { get; set; } = new SACP_Design_Input();

        public SACP_Design_Output Output { get; set; } = new SACP_Design_Output();

        /// <summary>
        /// Null when the engine returned no table or an empty one; the getters then fall back to an
        /// empty string and 0.
        /// </summary>
        private SACP_Design_Output_Data First
        {
            get { return (this.Output.o_TData != null && this.Output.o_TData.Length > 0) ? this.Output.o_TData[0] : null; }
        }

        public string ErrorText
        {
            get { return (this.First != null) ? this.First.o_Err : ""; }
        }

        public int Hint1
        {
            get { return (this.First != null) ? this.First.o_Hint1 : 0; }
        }

        public int Hint2
        {
            get { return (this.First != null) ? this.First.o_Hint2 : 0; }
        }

        public int Hint3
        {
            get { return (this.First != null) ? this.First.o_Hint3 : 0; }
        }
    }
}
