/*
 * Wraps one call of the external design routine TordalioDLL.CS_Design. The constructor turns a
 * CalculationInput and GlobalOptions into private input fields, using Converter helpers and the
 * typed setters. Execute copies those fields into the Input object at call time, so setters used
 * between construction and Execute still take effect. It then makes the call and stores the result
 * code in base.error, along with the error text and Hint3. Only when the code is zero does Execute
 * split the paired results, where suffix 1 goes to Outputs1 and suffix 2 to Outputs2.
 */
namespace Tordalio
{
    using BelraNex;
    using System;

    public class CS_Design : TordalioFunction
    {
        private string input_RPath = "";
        private string input_NPath = "";
        private int input_Flags;
        private int input_Serie;
        private string input_Typ = "";
        private int input_Edition;
        private string input_Ref = "";
        private double input_Q;
        private double input_T0;
        private double input_TC;
        private double input_TS;
        private double input_TL;
        private int input_TM;
        private double input_TLC;
        private int input_TOC;
        private double input_TOL;
        private double input_TN;
        private int input_Net;
        /// <summary>
        /// Starts at 1, but the constructor always overwrites it with the motor design from the
        /// input.
        /// </summary>
        private int input_DS = 1;
        private int input_OV;
        private int input_FI;
        private int input_FCV;
        private int input_FCOF;
        private int input_OP;
        private float input_CR;
        /// <summary>
        /// Both result objects exist from the start, so Outputs1 and Outputs2 are never null. After
        /// a failed run they keep the values of the last successful run, or their initial zeros.
        /// </summary>
        private CSDesignOutput[] outputs = new CSDesignOutput[] { new CSDesignOutput(), new CSDesignOutput() };
        /// <summary>
        /// Stays empty until Execute copies o_Err from the routine's output.
        /// </summary>
        private string errorText = string.Empty;

        /// <summary>
        /// Gathers every input the routine needs. Most values are copied as they are; series,
        /// edition, motor data mode, cooling method and operating mode are converted to the
        /// routine's numeric codes by Converter.
        /// </summary>
        public CS_Design(CalculationInput input, GlobalOptions options)
        {
            this.Input_Serie = Converter.SeriesNo(input, false, enCO2Step.undefined);
            this.Input_RPath = GlobalOptions.PathToRefrigerantFiles;
            this.Input_NPath = GlobalOptions.PathToNameplateFiles;
            this.Input_Flags = input.Flags;
            this.Input_Typ = input.ComprType;
            // For country code "CN" a fixed edition value replaces the one EditionDLL would derive
            // from the country group, user group and country code.
            this.Input_Edition = (options.CountryCode == "CN") ? 0x56 : Converter.EditionDLL(options.CountryGroup, options.UserGroup, options.CountryCode);
            // This goes through the enRef setter, which converts the refrigerant to its string
            // form with Converter.Ref.
            this.Input_Ref = input.Refrigerant;
            this.Input_Q = input.Capacity;
            this.Input_T0 = input.Temp0;
            this.Input_TC = input.TempCond;
            this.Input_TS = input.TempSuction;
            this.Input_TL = input.TempLiquid;
            this.Input_TM = Converter.TMDLLNo(input);
            this.Input_TLC = input.TempLiquidSubc;
            this.Input_TM = Converter.TMDLLNo(input);
            this.Input_TOC = Converter.AddCoolingNo(input.CoolingMethod);
            this.Input_TOL = input.TempMaxDischrg;
            this.Input_TN = input.TempUsefSuperh;
            this.Input_Net = input.MotorID;
            // The setter takes an enMotorWindingType and stores its integer value.
            this.Input_DS = input.MotorDesign;
            this.Input_OV = input.MotorVoltage;
            this.Input_FI = (int) input.FCType;
            this.Input_FCV = input.FCVoltage;
            this.Input_FCOF = input.FCPowerFrequence;
            this.Input_OP = Converter.OpModeDLLNo(input, false);
            // Written straight into Input instead of through a field. Execute does not reassign
            // i_IsUL, so the value survives until the call. It is true for either the 50 Hz or the
            // 60 Hz UL variant.
            this.Input.i_IsUL = (input.PowerFrequence == enPowerFrequence.Hertz50UL) || (input.PowerFrequence == enPowerFrequence.Hertz60UL);
            // Without a frequency converter the CR input carries the capacity regulation;
            // otherwise it carries the motor frequency.
            if (input.FCType == enFCType.WithoutFC)
            {
                this.Input_CR = input.CapReg;
            }
            else
            {
                this.Input_CR = input.FCMotorFrequence;
            }
        }

        /// <summary>
        /// Field order does not matter here; every Input member is assigned before the single call
        /// to the routine.
        /// </summary>
        protected override void Execute()
        {
            this.Input.i_RPath = this.input_RPath;
            this.Input.i_NPath = this.input_NPath;
            this.Input.i_Flags = this.input_Flags;
            this.Input.i_Serie = this.input_Serie;
            this.Input.i_Typ = this.input_Typ;
            // The edition travels to the routine under the name i_CC.
            this.Input.i_CC = this.input_Edition;
            this.Input.i_Ref = this.input_Ref;
            this.Input.i_Q = this.input_Q;
            this.Input.i_T0 = this.input_T0;
            this.Input.i_TC = this.input_TC;
            this.Input.i_TS = this.input_TS;
            this.Input.i_TL = this.input_TL;
            this.Input.i_TM = this.input_TM;
            this.Input.i_TLC = this.input_TLC;
            this.Input.i_TOC = this.input_TOC;
            this.Input.i_TOL = this.input_TOL;
            this.Input.i_TN = this.input_TN;
            this.Input.i_NET = this.input_Net;
            this.Input.i_DS = this.input_DS;
            this.Input.i_OV = this.input_OV;
            this.Input.i_FI = this.input_FI;
            this.Input.i_FCV = this.input_FCV;
            this.Input.i_FCOF = this.input_FCOF;
            this.Input.i_OP = this.input_OP;
            this.Input.i_CR = this.input_CR;
            // Replaces the Output object on every run, so earlier raw results are lost.
            this.Output = TordalioDLL.CS_Design(this.Input);
            // Hint3 and the error text are taken even when the call fails, so callers can still
            // read them after an error.
            this.Hint3 = this.Output.o_Hint3;
            base.error = this.Output.result;
            this.errorText = this.Output.o_Err;
            // Result sets are copied only on success. A failed run leaves Outputs1 and Outputs2
            // unchanged.
            if (base.error == 0)
            {
                // Each routine value ending in 1 goes to outputs[0], and each ending in 2 goes to
                // outputs[1].
                this.outputs[0].output_T = this.Output.o_T1;
                this.outputs[1].output_T = this.Output.o_T2;
                this.outputs[0].output_OP = this.Output.o_OP1;
                this.outputs[1].output_OP = this.Output.o_OP2;
                this.outputs[0].output_CR = this.Output.o_CR1;
                this.outputs[1].output_CR = this.Output.o_CR2;
                this.outputs[0].output_Q = this.Output.o_Q1;
                this.outputs[1].output_Q = this.Output.o_Q2;
                this.outputs[0].output_Qmin = this.Output.o_Qmin1;
                this.outputs[1].output_Qmin = this.Output.o_Qmin2;
                this.outputs[0].output_Qmax = this.Output.o_Qmax1;
                this.outputs[1].output_Qmax = this.Output.o_Qmax2;
                this.outputs[0].output_QU = this.Output.o_QU1;
                this.outputs[1].output_QU = this.Output.o_QU2;
                this.outputs[0].output_QN = this.Output.o_QN1;
                this.outputs[1].output_QN = this.Output.o_QN2;
                this.outputs[0].output_QC = this.Output.o_QC1;
                this.outputs[1].output_QC = this.Output.o_QC2;
                this.outputs[0].output_QH = this.Output.o_QH1;
                this.outputs[1].output_QH = this.Output.o_QH2;
                // P values come from members named output_1 and output_2 instead of the o_ pattern
                // the other pairs use.
                this.outputs[0].output_P = this.Output.output_1;
                this.outputs[1].output_P = this.Output.output_2;
                this.outputs[0].output_I = this.Output.o_I1;
                this.outputs[1].output_I = this.Output.o_I2;
                this.outputs[0].output_COS = this.Output.o_COS1;
                this.outputs[1].output_COS = this.Output.o_COS2;
                this.outputs[0].output_E = this.Output.o_E1;
                this.outputs[1].output_E = this.Output.o_E2;
                this.outputs[0].output_EN = this.Output.o_EN1;
                this.outputs[1].output_EN = this.Output.o_EN2;
                this.outputs[0].output_VG = this.Output.o_VG1;
                this.outputs[1].output_VG = this.Output.o_VG2;
                this.outputs[0].output_M = this.Output.o_M1;
                this.outputs[1].output_M = this.Output.o_M2;
                this.outputs[0].output_ME = this.Output.o_ME1;
                this.outputs[1].output_ME = this.Output.o_ME2;
                this.outputs[0].output_QS = this.Output.o_QS1;
                this.outputs[1].output_QS = this.Output.o_QS2;
                this.outputs[0].output_TE = this.Output.o_TE1;
                this.outputs[1].output_TE = this.Output.o_TE2;
                this.outputs[0].output_PE = this.Output.o_PE1;
                this.outputs[1].output_PE = this.Output.o_PE2;
                this.outputs[0].output_TL = this.Output.o_TL1;
                this.outputs[1].output_TL = this.Output.o_TL2;
                this.outputs[0].output_TH = this.Output.o_TH1;
                this.outputs[1].output_TH = this.Output.o_TH2;
                this.outputs[0].output_QA = this.Output.o_QA1;
                this.outputs[1].output_QA = this.Output.o_QA2;
                this.outputs[0].output_VOL = this.Output.o_VOL1;
                this.outputs[1].output_VOL = this.Output.o_VOL2;
                this.outputs[0].output_TOL = this.Output.o_TOL1;
                this.outputs[1].output_TOL = this.Output.o_TOL2;
                this.outputs[0].output_TJ = this.Output.o_TJ1;
                this.outputs[1].output_TJ = this.Output.o_TJ2;
                this.outputs[0].output_PJ = this.Output.o_PJ1;
                this.outputs[1].output_PJ = this.Output.o_PJ2;
                this.outputs[0].output_Hint = this.Output.o_Hint1;
                this.outputs[1].output_Hint = this.Output.o_Hint2;
            }
        }

        /// <summary>
        /// Write-only. It converts the enum to the string the routine expects, and the string is
        /// only read back by Execute.
        /// </summary>
        public enRef Input_Ref
        {
            set => 
                this.input_Ref = Converter.Ref(value, false);
        }

        public string Input_RPath
        {
            get => 
                this.input_RPath;
            set => 
                this.input_RPath = value;
        }

        public string Input_NPath
        {
            get => 
                this.input_NPath;
            set => 
                this.input_NPath = value;
        }

        public int Input_Flags
        {
            get => 
                this.input_Flags;
            set => 
                this.input_Flags = value;
        }

        public int Input_Serie
        {
            get => 
                this.input_Serie;
            set => 
                this.input_Serie = value;
        }

        public string Input_Typ
        {
            get => 
                this.input_Typ;
            set => 
                this.input_Typ = value;
        }

        /// <summary>
        /// Write-only. The value reaches the routine as i_CC.
        /// </summary>
        public int Input_Edition
        {
            set => 
                this.input_Edition = value;
        }

        public double Input_Q
        {
            get => 
                this.input_Q;
            set => 
                this.input_Q = value;
        }

        public double Input_T0
        {
            get => 
                this.input_T0;
            set => 
                this.input_T0 = value;
        }

        public double Input_TC
        {
            get => 
                this.input_TC;
            set => 
                this.input_TC = value;
        }

        public double Input_TS
        {
            get => 
                this.input_TS;
            set => 
                this.input_TS = value;
        }

        public double Input_TL
        {
            get => 
                this.input_TL;
            set => 
                this.input_TL = value;
        }

        public int Input_TM
        {
            get => 
                this.input_TM;
            set => 
                this.input_TM = value;
        }

        public double Input_TLC
        {
            get => 
                this.input_TLC;
            set => 
                this.input_TLC = value;
        }

        public int Input_TOC
        {
            get => 
                this.input_TOC;
            set => 
                this.input_TOC = value;
        }

        /// <summary>
        /// Write-only. The value is read back only by Execute.
        /// </summary>
        public double Input_TOL
        {
            set => 
                this.input_TOL = value;
        }

        public double Input_TN
        {
            get => 
                this.input_TN;
            set => 
                this.input_TN = value;
        }

        public int Input_Net
        {
            get => 
                this.input_Net;
            set => 
                this.input_Net = value;
        }

        /// <summary>
        /// Write-only. It stores the enum's integer value for i_DS.
        /// </summary>
        public enMotorWindingType Input_DS
        {
            set => 
                this.input_DS = (int) value;
        }

        public int Input_OV
        {
            get => 
                this.input_OV;
            set => 
                this.input_OV = value;
        }

        public int Input_FI
        {
            get => 
                this.input_FI;
            set => 
                this.input_FI = value;
        }

        public int Input_FCV
        {
            get => 
                this.input_FCV;
            set => 
                this.input_FCV = value;
        }

        public int Input_FCOF
        {
            get => 
                this.input_FCOF;
            set => 
                this.input_FCOF = value;
        }

        /// <summary>
        /// Write-only. It normally receives the code from Converter.OpModeDLLNo.
        /// </summary>
        public int Input_OP
        {
            set => 
                this.input_OP = value;
        }

        /// <summary>
        /// Holds either the capacity regulation or the motor frequency, depending on the frequency
        /// converter type chosen in the constructor.
        /// </summary>
        public float Input_CR
        {
            get => 
                this.input_CR;
            set => 
                this.input_CR = value;
        }

        /// <summary>
        /// Execute fills every member it sends except i_IsUL. Replacing this object after
        /// construction therefore drops the UL flag the constructor set.
        /// </summary>
        public BelraNex.CS_Design_Input Input { get; set; } = new BelraNex.CS_Design_Input();

        /// <summary>
        /// Replaced by each Execute. Before the first run it is an empty output object.
        /// </summary>
        public BelraNex.CS_Design_Output Output { get; set; } = new BelraNex.CS_Design_Output();

        public CSDesignOutput Outputs1 =>
            this.outputs[0];

        public CSDesignOutput Outputs2 =>
            this.outputs[1];

        /// <summary>
        /// Overall hint code of the last run, set whether or not the run succeeded.
        /// </summary>
        public int Hint3 { get; set; }

        /// <summary>
        /// Empty until Execute has run. Afterwards it holds the routine's error text, which may be
        /// present even when no error occurred.
        /// </summary>
        public string ErrorText =>
            this.errorText;
    }
}
