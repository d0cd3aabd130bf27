/*
 * Copies the calculation input and options into SHK_Design_Input in the constructor; Invoke then
 * runs Execute, which makes the single engine call and replaces Output with the engine's answer.
 * ErrorText reads that Output, so before Invoke it only shows the defaults of a fresh
 * SHK_Design_Output.
 */
namespace Tordalio
{
    using BelraNex;

    /// <summary>
    /// Sends the operating conditions of the SHK compressor to the engine; Execute stores the engine
    /// result as it comes back, ErrorText is the engine's message.
    /// </summary>
    public class SHK_Design : TordalioFunction
    {
        public SHK_Design(CalculationInput input, GlobalOptions options)
        {
            this.Input.i_RPath = GlobalOptions.PathToRefrigerantFiles;
            this.Input.i_NPath = GlobalOptions.PathToNameplateFiles;
            this.Input.i_Flags = input.Flags;
            this.Input.i_Serie = Converter.SeriesNo(input, false, enCO2Step.undefined);
            this.Input.i_Typ = input.ComprType;
            this.Input.i_CC = Converter.EditionDLL(options.CountryGroup, options.UserGroup, options.CountryCode);
            this.Input.i_Ref = Converter.Ref(input.Refrigerant, false);
            this.Input.i_Q = input.Capacity;
            this.Input.i_T0 = input.Temp0;
            // Unlike LH_Design, TC here is the condensing temperature itself, not the ambient.
            this.Input.i_TC = input.TempCond;
            this.Input.i_TS = input.TempSuction;
            this.Input.i_TL = input.TempLiquid;
            this.Input.i_TM = Converter.TMDLLNo(input);
            this.Input.i_TLC = input.TempLiquidSubc;
            this.Input.i_TN = input.TempUsefSuperh;
            this.Input.i_NET = input.MotorID;
            this.Input.i_DS = (int)input.MotorDesign;
            this.Input.i_OV = input.MotorVoltage;
            // The engine gets the enum's numeric value, so reordering enFCType changes what it
            // receives.
            this.Input.i_FI = (int)input.FCType;
            // The motor frequency is sent here even without a converter, as well as possibly again
            // in i_CR below.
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
            this.Output = TordalioDLL.SHK_Design(this.Input);
            // Invoke returns this code, so callers check it before trusting Output or ErrorText.
            base.error = this.Output.result;
        }

        public SHK_Design_Input Input { get; set; } = new SHK_Design_Input();

        public SHK_Design_Output Output { get; set; } = new SHK_Design_Output();

        public string ErrorText
        {
            get { return this.Output.o_Err; }
        }
    }
}
