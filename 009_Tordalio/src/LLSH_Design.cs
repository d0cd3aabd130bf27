namespace Tordalio
{
    using BelraNex;

    /// <summary>
    /// Sends the operating conditions of the LSH condensing unit to the engine; Execute stores the engine
    /// result as it comes back, ErrorText is the engine's message.
    /// </summary>
    public class LLSH_Design : TordalioFunction
    {
        public LLSH_Design(CalculationInput input, GlobalOptions options)
        {
            this.Input.i_RPath = GlobalOptions.PathToRefrigerantFiles;
            this.Input.i_NPath = GlobalOptions.PathToNameplateFiles;
            this.Input.i_Flags = input.Flags;
            this.Input.i_Serie = Converter.SeriesNo(input, false, enCO2Step.undefined);
            this.Input.i_Method = (int)input.Method;
            this.Input.i_Typ = input.ComprType;
            this.Input.i_CC = Converter.EditionDLL(options.CountryGroup, options.UserGroup, options.CountryCode);
            this.Input.i_Ref = Converter.Ref(input.Refrigerant, false);
            this.Input.i_Q = input.Capacity;
            this.Input.i_T0 = input.Temp0;
            // The unit's condensing temperature follows from the ambient: the engine takes the ambient here.
            this.Input.i_TC = input.TempAmbient;
            this.Input.i_TS = input.TempSuction;
            this.Input.i_TL = input.TempLiquid;
            this.Input.i_TM = Converter.TMDLLNo(input);
            this.Input.i_TLC = input.TempLiquidSubc;
            this.Input.i_TN = input.TempUsefSuperh;
            this.Input.i_NET = input.MotorID;
            this.Input.i_DS = (int)input.MotorDesign;
            this.Input.i_OV = input.MotorVoltage;
            this.Input.i_OP = Converter.OpModeDLLNo(input, false);
        }

        protected override void Execute()
        {
            this.Output = TordalioDLL.LLSH_Design(this.Input);
            base.error = this.Output.result;
        }

        public LLSH_Design_Input Input { get; set; } = new LLSH_Design_Input();

        public LLSH_Design_Output Output { get; set; } = new LLSH_Design_Output();

        public string ErrorText
        {
            get { return this.Output.o_Err; }
        }

        public int Hint1
        {
            get { return this.Output.o_Hint1; }
        }

        public int Hint2
        {
            get { return this.Output.o_Hint2; }
        }
    }
}
