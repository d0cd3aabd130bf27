/*
 * Builds an HS_Design_Input from a CalculationInput and GlobalOptions, passing series,
 * refrigerant, motor, operating mode and country edition through Converter, and on Execute hands
 * it to TordalioDLL.HS_Design. The result code goes to the base error field and the engine message
 * to ErrorText on every run. Only a run with result 0 copies the numbered output pairs into the
 * two HSDesignOutput objects behind Outputs1 and Outputs2. After a failed run they keep whatever
 * they held before, which on a fresh instance is their default values.
 */
namespace Tordalio
{
    using BelraNex;

    /// <summary>
    /// Sends the operating conditions of an HS screw compressor to the engine and reads back two
    /// candidate designs, filled in the same way as CS_Design.
    /// </summary>
    public class HS_Design : TordalioFunction
    {
        /// <summary>
        /// Created once per instance and filled in place, so a reference taken from Outputs1 or
        /// Outputs2 before Execute shows the values of a later successful run. Index 0 takes the
        /// engine fields ending in 1, index 1 those ending in 2.
        /// </summary>
        private HSDesignOutput[] outputs = new HSDesignOutput[] { new HSDesignOutput(), new HSDesignOutput() };
        /// <summary>
        /// Kept apart from Output, starts empty and is set from o_Err on every run, success or not.
        /// </summary>
        private string errorText = string.Empty;

        public HS_Design(CalculationInput input, GlobalOptions options)
        {
            this.Input.i_RPath = GlobalOptions.PathToRefrigerantFiles;
            this.Input.i_NPath = GlobalOptions.PathToNameplateFiles;
            this.Input.i_Flags = input.Flags;
            this.Input.i_Serie = Converter.SeriesNo(input, false, enCO2Step.undefined);
            this.Input.i_Typ = input.ComprType;
            // China gets the fixed edition number 0x56 and skips the EditionDLL lookup; the match
            // is an exact, case-sensitive compare, so any other spelling of the code goes through
            // EditionDLL.
            this.Input.i_CC = (options.CountryCode == "CN") ? 0x56 : Converter.EditionDLL(options.CountryGroup, options.UserGroup, options.CountryCode);
            this.Input.i_Ref = Converter.Ref(input.Refrigerant, false);
            this.Input.i_Q = input.Capacity;
            this.Input.i_T0 = input.Temp0;
            this.Input.i_TC = input.TempCond;
            this.Input.i_TS = input.TempSuction;
            this.Input.i_TL = input.TempLiquid;
            this.Input.i_TM = Converter.TMDLLNo(input);
            this.Input.i_TLC = input.TempLiquidSubc;
            this.Input.i_TOC = Converter.AddCoolingNo(input.CoolingMethod);
            this.Input.i_TOL = input.TempMaxDischrg;
            this.Input.i_TN = input.TempUsefSuperh;
            this.Input.i_NET = input.MotorID;
            this.Input.i_DS = (int)input.MotorDesign;
            this.Input.i_OV = input.MotorVoltage;
            this.Input.i_FI = (int)input.FCType;
            this.Input.i_FCV = input.FCVoltage;
            this.Input.i_FCOF = input.FCPowerFrequence;
            this.Input.i_OP = Converter.OpModeDLLNo(input, false);
            // Without a frequency converter the CR input carries the capacity regulation;
            // otherwise it carries the motor frequency.
            this.Input.i_CR = (input.FCType == enFCType.WithoutFC) ? input.CapReg : input.FCMotorFrequence;
        }

        /// <summary>
        /// Runs the engine; the two designs are taken only when the result code is 0, the error
        /// text in any case.
        /// </summary>
        protected override void Execute()
        {
            this.Output = TordalioDLL.HS_Design(this.Input);
            base.error = this.Output.result;
            // Taken before the result check so a failed run still reports its message; each run
            // overwrites the text of the one before.
            this.errorText = this.Output.o_Err;
            // On a nonzero result nothing is copied, so callers have to check the error before
            // trusting Outputs1 or Outputs2.
            if (base.error == 0)
            {
                // Each output field is copied as a pair, field 1 to outputs[0] and field 2 to
                // outputs[1]; a new engine field needs both lines or one design stays unset.
                HS_Design_Output o = this.Output;
                this.outputs[0].output_T = o.o_T1;
                this.outputs[1].output_T = o.o_T2;
                this.outputs[0].output_OP = o.o_OP1;
                this.outputs[1].output_OP = o.o_OP2;
                this.outputs[0].output_Q = o.o_Q1;
                this.outputs[1].output_Q = o.o_Q2;
                this.outputs[0].output_Qmin = o.o_Qmin1;
                this.outputs[1].output_Qmin = o.o_Qmin2;
                this.outputs[0].output_Qmax = o.o_Qmax1;
                this.outputs[1].output_Qmax = o.o_Qmax2;
                this.outputs[0].output_QU = o.o_QU1;
                this.outputs[1].output_QU = o.o_QU2;
                this.outputs[0].output_QN = o.o_QN1;
                this.outputs[1].output_QN = o.o_QN2;
                this.outputs[0].output_QC = o.o_QC1;
                this.outputs[1].output_QC = o.o_QC2;
                this.outputs[0].output_QH = o.o_QH1;
                this.outputs[1].output_QH = o.o_QH2;
                this.outputs[0].output_P = o.o_P1;
                this.outputs[1].output_P = o.o_P2;
                this.outputs[0].output_I = o.o_I1;
                this.outputs[1].output_I = o.o_I2;
                this.outputs[0].output_COS = o.o_COS1;
                this.outputs[1].output_COS = o.o_COS2;
                this.outputs[0].output_E = o.o_E1;
                this.outputs[1].output_E = o.o_E2;
                this.outputs[0].output_EN = o.o_EN1;
                this.outputs[1].output_EN = o.o_EN2;
                this.outputs[0].output_VG = o.o_VG1;
                this.outputs[1].output_VG = o.o_VG2;
                this.outputs[0].output_M = o.o_M1;
                this.outputs[1].output_M = o.o_M2;
                this.outputs[0].output_ME = o.o_ME1;
                this.outputs[1].output_ME = o.o_ME2;
                this.outputs[0].output_QS = o.o_QS1;
                this.outputs[1].output_QS = o.o_QS2;
                this.outputs[0].output_TE = o.o_TE1;
                this.outputs[1].output_TE = o.o_TE2;
                this.outputs[0].output_PE = o.o_PE1;
                this.outputs[1].output_PE = o.o_PE2;
                this.outputs[0].output_TL = o.o_TL1;
                this.outputs[1].output_TL = o.o_TL2;
                this.outputs[0].output_TH = o.o_TH1;
                this.outputs[1].output_TH = o.o_TH2;
                this.outputs[0].output_QA = o.o_QA1;
                this.outputs[1].output_QA = o.o_QA2;
                this.outputs[0].output_VOL = o.o_VOL1;
                this.outputs[1].output_VOL = o.o_VOL2;
                this.outputs[0].output_TOL = o.o_TOL1;
                this.outputs[1].output_TOL = o.o_TOL2;
                this.outputs[0].output_TJ = o.o_TJ1;
                this.outputs[1].output_TJ = o.o_TJ2;
                this.outputs[0].output_PJ = o.o_PJ1;
                this.outputs[1].output_PJ = o.o_PJ2;
                this.outputs[0].output_Hint = o.o_Hint1;
                this.outputs[1].output_Hint = o.o_Hint2;
            }
        }

        /// <summary>
        /// Filled by the constructor; assigning a new Input afterwards drops those values and the
        /// engine gets the new object.
        /// </summary>
        public HS_Design_Input Input { get; set; } = new HS_Design_Input();

        /// <summary>
        /// Replaced by each Execute with the engine's return value.
        /// </summary>
        public HS_Design_Output Output { get; set; } = new HS_Design_Output();

        /// <summary>
        /// Returns the copy taken in Execute, not Output.o_Err, so setting Output from outside does
        /// not change it.
        /// </summary>
        public string ErrorText
        {
            get { return this.errorText; }
        }

        public HSDesignOutput Outputs1
        {
            get { return this.outputs[0]; }
        }

        public HSDesignOutput Outputs2
        {
            get { return this.outputs[1]; }
        }
    }
}
