/*
 * Runs a VELVORA compressor design and presents its results as two VELVORADesignOutput objects.
 * The constructor reads the calculation input and global options into private fields. It chooses
 * the edition, the condensing value for transcritical CO2 and the frequency controller settings
 * from the power control type. Execute copies every field into the BelraNex input and calls
 * TordalioDLL. On a zero result code it splits the paired DLL values ending in 1 and 2 into
 * Outputs1 and Outputs2. The fields of VELVORADesignOutput are internal, so outside the assembly
 * they can only be read.
 */
using BelraNex;

namespace Tordalio
{

    #region Structures

    /// <summary>
    /// VELVORA design output structure
    /// </summary>
    public class VELVORADesignOutput
    {
        #region Output members

        /// <summary>
        /// Written by VELVORA_Design.Execute after a successful DLL call; before that every numeric
        /// value is 0 and the text is empty.
        /// </summary>
        internal string output_T = string.Empty;
        /// <summary>
        /// Output user group
        /// </summary>
        public string Output_T
        {
            get { return this.output_T; }
        }

        internal int output_OP = 0;
        /// <summary>
        /// Output steps
        /// </summary>
        public int Output_OP
        {
            get { return this.output_OP; }
        }

        internal int output_FCF = 0;
        /// <summary>
        /// Output FCF
        /// </summary>
        public int Output_FCF
        {
            get { return this.output_FCF; }
        }


        /// <summary>
        /// FCFmin and FCFmax are nullable, as are several capacity, power and efficiency values
        /// below, so a reader of these properties must handle a missing value as well as 0.
        /// </summary>
        internal int? output_FCFmin = 0;
        /// <summary>
        /// Output FCFmin
        /// </summary>
        public int? Output_FCFmin
        {
            get { return this.output_FCFmin; }
        }

        internal int? output_FCFmax = 0;
        /// <summary>
        /// Output FCFmax
        /// </summary>
        public int? Output_FCFmax
        {
            get { return this.output_FCFmax; }
        }

        internal double output_Q = 0;
        /// <summary>
        /// Output Q
        /// </summary>
        public double Output_Q
        {
            get { return this.output_Q; }
        }

        internal double? output_Qmin = 0;
        /// <summary>
        /// Output Qmin
        /// </summary>
        public double? Output_Qmin
        {
            get { return this.output_Qmin; }
        }

        internal double? output_Qmax = 0;
        /// <summary>
        /// Output Qmax
        /// </summary>
        public double? Output_Qmax
        {
            get { return this.output_Qmax; }
        }

        internal double output_QU = 0;
        /// <summary>
        /// Output QU
        /// </summary>
        public double Output_QU
        {
            get { return this.output_QU; }
        }

        internal double? output_QN = 0;
        /// <summary>
        /// Output QN
        /// </summary>
        public double? Output_QN
        {
            get { return this.output_QN; }
        }

        internal double? output_QC = 0;
        /// <summary>
        /// Output QC
        /// </summary>
        public double? Output_QC
        {
            get { return this.output_QC; }
        }

        internal double? output_QH = 0;
        /// <summary>
        /// Output QH
        /// </summary>
        public double? Output_QH
        {
            get { return this.output_QH; }
        }

        internal double? output_P = 0;
        /// <summary>
        /// Output P
        /// </summary>
        public double? Output_P
        {
            get { return this.output_P; }
        }

        internal double? output_I = 0;
        /// <summary>
        /// Output I
        /// </summary>
        public double? Output_I
        {
            get { return this.output_I; }
        }

        internal double? output_COS = 0;
        /// <summary>
        /// Output COS
        /// </summary>
        public double? Output_COS
        {
            get { return this.output_COS; }
        }

        internal double? output_E = 0;
        /// <summary>
        /// Output E
        /// </summary>
        public double? Output_E
        {
            get { return this.output_E; }
        }

        internal double? output_EN = 0;
        /// <summary>
        /// Output EN
        /// </summary>
        public double? Output_EN
        {
            get { return this.output_EN; }
        }

        internal double output_VG = 0;
        /// <summary>
        /// Output VG
        /// </summary>
        public double Output_VG
        {
            get { return this.output_VG; }
        }

        internal double output_M = 0;
        /// <summary>
        /// Output M
        /// </summary>
        public double Output_M
        {
            get { return this.output_M; }
        }


        /// <summary>
        /// TH is a plain double here; Execute maps a null DLL value to 0.
        /// </summary>
        internal double output_TH = 0;
        /// <summary>
        /// Output TH
        /// </summary>
        public double Output_TH
        {
            get { return this.output_TH; }
        }


        internal double output_PC = 0;
        /// <summary>
        /// Output PC
        /// </summary>
        public double Output_PC
        {
            get { return this.output_PC; }
        }

        internal int output_Hint = 0;
        /// <summary>
        /// Output Hint
        /// </summary>
        public int Output_Hint
        {
            get { return this.output_Hint; }
        }

        #endregion
    }
    #endregion
    /// <summary>
    /// Inputs are held in private fields, several behind write-only setters that store enums as
    /// integers or a refrigerant as its string code. They reach the DLL only when Execute copies
    /// them into Input.
    /// </summary>
    public class VELVORA_Design : TordalioFunction
    {

        #region Inputs

        /// <summary>
        /// Open DLL input flags
        /// </summary>
        int input_Flags = 0;     //different input flags

        /// <summary>
        /// check up name plate path
        /// </summary>
        public string Input_RPath
        {
            get { return this.input_RPath; }
            set { this.input_RPath = value; }
        }
        private string input_RPath = string.Empty;

        /// <summary>
        /// Nameplate path
        /// </summary>
        public string Input_NPath
        {
            get { return this.input_NPath; }
            set { this.input_NPath = value; }
        }
        private string input_NPath = string.Empty;


        /// <summary>
        /// Open DLL input flags
        /// </summary>
        public int Input_Flags
        {
            get { return this.input_Flags; }
            set { this.input_Flags = value; }
        }

        /// <summary>
        /// Input serie number
        /// </summary>
        int input_Serie = 0;         //the id of series which is same to the input
        /// <summary>
        /// Write-only: the series number can be set but not read back from this class.
        /// </summary>
        public int Input_Serie { set { input_Serie = value; } }

        /// <summary>
        /// input method
        /// </summary>
        int input_Method = 0;         //The type of measuring point method 
        /// <summary>
        /// Stores the integer value of the enMethod choice.
        /// </summary>
        public enMethod Input_Method { set { input_Method = (int)value; } }

        /// <summary>
        /// Input compressor type
        /// </summary>
        public string Input_Typ
        {
            get { return this.input_Typ; }
            set { this.input_Typ = value; }
        }
        private string input_Typ = string.Empty;

        /// <summary>
        /// input customer group
        /// </summary>
        int input_Edition = 0;
        public int Input_Edition { set { input_Edition = value; } }

        /// <summary>
        /// Refrigerant
        /// </summary>
        private string input_Ref = string.Empty;
        /// <summary>
        /// Input refrigerant
        /// </summary>
        public enRef Input_Ref { set { input_Ref = Converter.Ref(value); } }

        /// <summary>
        /// Input capacity
        /// </summary>
        double input_Q = 0;
        public double Input_Q
        {
            get { return this.input_Q; }
            set { this.input_Q = value; }
        }

        /// <summary>
        /// Input Evaporator Temperature
        /// </summary>
        double input_T0 = 0;
        public double Input_T0
        {
            get { return this.input_T0; }
            set { this.input_T0 = value; }
        }

        /// <summary>
        /// Input condensing temperature
        /// </summary>
        double input_TC = 0;
        public double Input_TC
        {
            get { return this.input_TC; }
            set { this.input_TC = value; }
        }

        /// <summary>
        /// Input Suction Gas Temperature
        /// </summary>
        double input_TS = 0;
        public double Input_TS
        {
            get { return this.input_TS; }
            set { this.input_TS = value; }
        }

        /// <summary>
        /// Input Liquid Temperature
        /// </summary>
        double input_TL = 0;
        public double Input_TL
        {
            get { return this.input_TL; }
            set { this.input_TL = value; }
        }

        /// <summary>
        /// Input useful superheat
        /// </summary>
        double input_TN = 0;
        public double Input_TN
        {
            get { return this.input_TN; }
            set { this.input_TN = value; }
        }

        /// <summary>
        /// Input Nameplate Type
        /// </summary>
        int input_NET = 0;
        public int Input_NET
        {
            get { return this.input_NET; }
            set { this.input_NET = value; }
        }

        /// <summary>
        /// Input design type of winding design
        /// </summary>
        int input_DS = 1;
        /// <summary>
        /// Stores the enum as its integer value; the field starts at 1, not 0.
        /// </summary>
        public enMotorWindingType Input_DS { set { input_DS = (int)value; } }

        /// <summary>
        /// Input operation voltage
        /// </summary>
        int input_OV = 0;
        public int Input_OV
        {
            get { return this.input_OV; }
            set { this.input_OV = value; }
        }

        /// <summary>
        /// Input frequence controller type
        /// </summary>
        int input_FI = 0;
        /// <summary>
        /// Stored as the integer value of enFCType; the constructor sets WithoutFC, and the power
        /// control switch may change it.
        /// </summary>
        public enFCType Input_FI { set { input_FI = (int)value; } }


        /// <summary>
        /// Input frequence in operation
        /// </summary>
        int input_FCF = 0;
        /// <summary>
        /// The double setter casts to int, so 49.8 is stored and sent as 49.
        /// </summary>
        public double Input_FCF
        {
            get { return this.input_FCF; }
            set { this.input_FCF = (int)value; }
        }

        /// <summary>
        /// input motor frequency at min
        /// </summary>
        int input_FCV = 0;
        public int Input_FCV { set { input_FCV = value; } }

        /// <summary>
        /// Input operating frequency used to recalculate the catalog capacity
        /// </summary>
        int input_FCOF = 0;
        public int Input_FCOF
        {
            get { return this.input_FCOF; }
            set { this.input_FCOF = value; }
        }

        /// <summary>
        /// Input maximum motor voltage
        /// </summary>
        int input_FCMV = 0;
        public int Input_FCMV
        {
            get { return this.input_FCMV; }
            set { this.input_FCMV = value; }
        }

        /// <summary>
        /// Input designed steps
        /// </summary>
        int input_OP = 0;
        public int Input_OP
        {
            get { return this.input_OP; }
            set { this.input_OP = value; }
        }


        /// <summary>
        /// Input set frequency rate
        /// </summary>
        float input_CR = 100;
        /// <summary>
        /// 100 is the default; for the CR power control types the constructor replaces it with the
        /// absolute CapReg value.
        /// </summary>
        public float Input_CR
        {
            get { return this.input_CR; }
            set { this.input_CR = value; }
        }

        /// <summary>
        /// Is transcritical co2 refrigerant
        /// </summary>
        public bool IsCO2Transcritical { get; set; }

        #endregion

        #region outputs
        /// <summary>
        /// VELVORA Design output1
        /// </summary>
        VELVORADesignOutput[] outputs = new VELVORADesignOutput[]{
            new VELVORADesignOutput(),
            new VELVORADesignOutput()
        };

        /// <summary>
        /// Output1
        /// </summary>
        public VELVORADesignOutput Outputs1
        {
            // Outputs1 and Outputs2 always return the same two objects, so values read from them
            // change when Execute runs again.
            get { return outputs[0]; }
        }

        /// <summary>
        /// Output2
        /// </summary>
        public VELVORADesignOutput Outputs2
        {
            get { return outputs[1]; }
        }


        /// <summary>
        /// errors text
        /// </summary>
        private string errorText = "";
        /// <summary>
        /// errors text
        /// </summary>
        public string ErrorText
        {
            // Holds the DLL error text from the last Execute, set whether or not the call
            // succeeded.
            get
            {
                return this.errorText;
            }
        }
        #endregion

        #region constructor
        /// <summary>
        /// Execute overwrites these fields from the private input fields, but i_IsUL is set on
        /// Input directly by the constructor and is not copied again.
        /// </summary>
        public BelraNex.VELVORA_Design_Input Input { get; set; } = new BelraNex.VELVORA_Design_Input();

        public BelraNex.VELVORA_Design_Output Output { get; set; } = new BelraNex.VELVORA_Design_Output();

        /// <summary>
        /// set all inputs
        /// </summary>
        /// <param name="input"></param>
        /// <param name="options"></param>
        public VELVORA_Design(CalculationInput input, GlobalOptions options)
        {

            // Both paths come from static GlobalOptions values, not from the options argument.
            Input_RPath = GlobalOptions.PathToRefrigerantFiles;
            Input_NPath = GlobalOptions.PathToNameplateFiles;

            Input_Flags = input.Flags;
            Input_Serie = Converter.SeriesNo(input);
            Input_Method = input.Method;
            Input_Typ = input.ComprType;
            // UL is set for both the 50 Hz UL and 60 Hz UL frequency choices.
            Input.i_IsUL = input.PowerFrequence == enPowerFrequence.Hertz50UL || input.PowerFrequence == enPowerFrequence.Hertz60UL;

            // clculation methode 
            var dllVersion = Converter.EditionDLL(options.CountryGroup, options.UserGroup, options.CountryCode); // Editions
            // Preselection and the US country group each force the edition to 0, whatever
            // EditionDLL returned.
            if (input.Flags_PreselCapa) dllVersion = 0;
            if (options.CountryGroup == enCountryGroup.US) dllVersion = 0;

            Input_Edition = dllVersion;
            Input_Ref = input.Refrigerant;
            Input_Q = input.Capacity;
            Input_T0 = input.Temp0;

            // Only when refrigerant, compressor kind and operating mode all match transcritical
            // CO2 does TC carry the manually entered condensing pressure, or 0 otherwise. Every
            // other case passes the condensing temperature.
            if (input.Refrigerant == enRef.R744 && input.ComprKind == enComprKind.VELVORA_CO2Trans && input.OpMode == enOpMode.VELVORA_CO2transcr)
            {
                if (input.CondPressManu) Input_TC = input.CondPress;
                else Input_TC = 0;  // function optimizes automatically
            }
            else Input_TC = input.TempCond;

            Input_TS = input.TempSuction;
            Input_TL = input.TempLiquid;
            Input_TN = input.TempUsefSuperh;
            Input_NET = input.MotorID;
            Input_DS = input.MotorDesign;
            Input_OV = input.MotorVoltage;
            Input_OP = Converter.OpModeDLLNo(input);
            Input_CR = 100; // 100 = on - max. cooling capacity, -50 ... < 100 in the maximum compressor speed range (DC-controlled compressors), max. 15% speed differences between compressors running together 
            Input_FI = enFCType.WithoutFC;  // 0 = no, 1 = internal, 2 = external
            Input_FCF = 0;  // 49.8
            Input_FCV = 0;  // 150
            // FCOF is the mains frequency in Hz from the power frequency choice, set for every
            // control type.
            Input_FCOF = Converter.PowerFreqHz(input.PowerFrequence);
            Input_FCMV = 0; // 400

            // CRSteps and CRStepless set CR to the absolute CapReg, so -50 becomes 50. FIInternal
            // and FIExternal differ only in the controller type, and both copy motor frequency,
            // motor voltage and maximum voltage. None and any other value keep the defaults set
            // above.
            switch (input.PowerCtrlType)
            {
                case enPowCtrlType.CRSteps:
                case enPowCtrlType.CRStepless:
                    Input_CR = System.Math.Abs(input.CapReg);
                    break;
                case enPowCtrlType.FIInternal:
                    Input_FI = enFCType.Internal; // 0 = no, 1 = internal, 2 = external
                    Input_FCF = input.FCMotorFrequence;  // 49.8
                    Input_FCV = input.MotorVoltage;  // 150
                    Input_FCMV = input.FCMaxVoltage; // 400
                    break;
                case enPowCtrlType.FIExternal:
                    Input_FI = enFCType.External;
                    Input_FCF = input.FCMotorFrequence;
                    Input_FCV = input.MotorVoltage;
                    Input_FCMV = input.FCMaxVoltage;
                    break;
                case enPowCtrlType.None:
                default:
                    break;
            }

            // This flag leaves out the operating mode test used for Input_TC above, so it can be
            // true while TC still holds the condensing temperature.
            IsCO2Transcritical = input.Refrigerant == enRef.R744 && input.ComprKind == enComprKind.VELVORA_CO2Trans;
        }

        #endregion

        /// <summary>
        /// Copies every private input into Input just before the call, so setters used after
        /// construction still take effect. The BelraNex input is then sent together with
        /// IsCO2Transcritical.
        /// </summary>
        protected override void Execute()
        {
            Input.i_RPath = input_RPath;
            Input.i_NPath = input_NPath;

            Input.i_Flags = input_Flags;
            Input.i_Serie = input_Serie;
            Input.i_Method = input_Method;
            Input.i_Typ = input_Typ;
            Input.i_CC = input_Edition;
            Input.i_Ref = input_Ref;
            Input.i_Q = input_Q;
            Input.i_T0 = input_T0;
            Input.i_TC = input_TC;
            Input.i_TS = input_TS;
            Input.i_TL = input_TL;
            Input.i_TN = input_TN;
            Input.i_NET = input_NET;
            Input.i_DS = input_DS;
            Input.i_OV = input_OV;
            Input.i_FI = input_FI;
            Input.i_FCF = input_FCF;
            Input.i_FCV = input_FCV;
            Input.i_FCOF = input_FCOF;
            Input.i_FCMV = input_FCMV;
            Input.i_OP = input_OP;
            Input.i_CR = input_CR;

            Output = TordalioDLL.VELVORA_Design(Input, IsCO2Transcritical);
            error = Output.result;
            // errorText is taken from the result whether or not the call failed.
            errorText = Output.o_Err;

            //output data
            if (error == 0)
            {
                // Each DLL value with suffix 1 goes to outputs[0], and each with suffix 2 goes to
                // outputs[1]. When error is nonzero nothing is copied and both objects keep their
                // earlier values.
                outputs[0].output_T = Output.o_T1;
                outputs[1].output_T = Output.o_T2;
                outputs[0].output_OP = Output.o_OP1;
                outputs[1].output_OP = Output.o_OP2;
                outputs[0].output_FCF = Output.o_FCF1;
                outputs[1].output_FCF = Output.o_FCF2;
                outputs[0].output_FCFmin = (int?)Output.o_FCFmin1;
                outputs[1].output_FCFmin = (int?)Output.o_FCFmin2;
                outputs[0].output_FCFmax = (int?)Output.o_FCFmax1;
                outputs[1].output_FCFmax = (int?)Output.o_FCFmax2;
                outputs[0].output_Q = Output.o_Q1;
                outputs[1].output_Q = Output.o_Q2;
                outputs[0].output_Qmin = Output.o_Qmin1;
                outputs[1].output_Qmin = Output.o_Qmin2;
                outputs[0].output_Qmax = Output.o_Qmax1;
                outputs[1].output_Qmax = Output.o_Qmax2;
                outputs[0].output_QU = Output.o_QU1;
                outputs[1].output_QU = Output.o_QU2;
                outputs[0].output_QN = Output.o_QN1;
                outputs[1].output_QN = Output.o_QN2;
                outputs[0].output_QC = Output.o_QC1;
                outputs[1].output_QC = Output.o_QC2;
                outputs[0].output_QH = Output.o_QH1;
                outputs[1].output_QH = Output.o_QH2;
                // Power comes from the DLL fields output_1 and output_2.
                outputs[0].output_P = Output.output_1;
                outputs[1].output_P = Output.output_2;
                outputs[0].output_I = Output.o_I1;
                outputs[1].output_I = Output.o_I2;
                outputs[0].output_COS = Output.o_COS1;
                outputs[1].output_COS = Output.o_COS2;
                outputs[0].output_E = Output.o_E1;
                outputs[1].output_E = Output.o_E2;
                outputs[0].output_EN = Output.o_EN1;
                outputs[1].output_EN = Output.o_EN2;
                outputs[0].output_VG = Output.o_VG1;
                outputs[1].output_VG = Output.o_VG2;
                outputs[0].output_M = Output.o_M1;
                outputs[1].output_M = Output.o_M2;
                // A null TH from the DLL becomes 0 in the output.
                outputs[0].output_TH = Output.o_TH1 ?? 0;
                outputs[1].output_TH = Output.o_TH2 ?? 0;
                outputs[0].output_PC = Output.o_PC1;
                outputs[1].output_PC = Output.o_PC2;
                outputs[0].output_Hint = Output.o_Hint1;
                outputs[1].output_Hint = Output.o_Hint2;
            }
        }
    }
}
