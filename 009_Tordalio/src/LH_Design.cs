namespace Tordalio
{
    using BelraNex;

    /// <summary>
    /// Sends the operating conditions of the LH condensing unit to the engine; Execute stores the engine
    /// result as it comes back, ErrorText is the engine's message.
    /// </summary>
    public class LH_Design : TordalioFunction
    {
        public LH_Design(CalculationInput input, GlobalOptions options)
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
            this.Input.i_FI = (int)input.FCType;
            this.Input.i_FCF = input.FCMotorFrequence;
            this.Input.i_FCV = input.FCVoltage;
            this.Input.i_FCOF = input.FCPowerFrequence;
            this.Input.i_FCMV = input.FCMaxVoltage;
            this.Input.i_OP = Converter.OpModeDLLNo(input, false);
            // Without a frequency converter the CR input carries the capacity regulation;
            // otherwise it carries the motor frequency.
            this.Input.i_CR = (input.FCType == enFCType.WithoutFC) ? input.CapReg : input.FCMotorFrequence;
        }

        protected override void Execute()
        {
            this.Output = TordalioDLL.LH_Design(this.Input);
            base.error = this.Output.result;
        }

        public LH_Design_Input Input { get; set; } = new LH_Design_Input();

        public LH_Design_Output Output { get; set; } = new LH_Design_Output();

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

        public int Hint3
        {
            get { return this.Output.o_Hint3; }
        }
    }
}
