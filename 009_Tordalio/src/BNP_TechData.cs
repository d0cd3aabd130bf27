/*
 * Reads the technical data for one motor. The constructor takes the machine type, motor number,
 * winding design and operating voltage from a CalculationInput and the edition from GlobalOptions.
 * Execute copies these and the path into Input, then calls BNP_TechData on
 * TordalioFunction.TordalioDLL. When the result code kept in error is 0, it copies the MC and VR
 * strings, the WR and Mult integers and six float values into the fields read through the Output_
 * properties.
 */
using BelraNex;

namespace Tordalio
{
    public class BNP_TechData : TordalioFunction
    {
        /// <summary>
        /// Taken from GlobalOptions.PathToNameplateFiles when the object is created, and no
        /// property changes it afterwards.
        /// </summary>
        private string input_NPath = GlobalOptions.PathToNameplateFiles;
        /// <summary>
        /// The constructor sets this public field, and code can overwrite it directly before
        /// Execute.
        /// </summary>
        public int input_Edition;
        private string input_Typ = string.Empty;
        private int input_Number;
        /// <summary>
        /// Kept as an int, because the Input_Design setter casts the enum once, at the time it is
        /// assigned.
        /// </summary>
        private int input_Design;
        private int input_OpVolt;

        private string output_MC;
        private string output_VR;
        private int output_WR;
        private int output_Mult;
        private float output_WC;
        private float output_SCy;
        private float output_SCyy;
        private float output_MCC;
        private float output_RLA14;
        private float output_RLA15;

        #region Input
        public string Input_Typ
        {
            set { this.input_Typ = value; }
        }
        public int Input_Number
        {
            get { return this.input_Number; }
            set { this.input_Number = value; }
        }
        public enMotorWindingType Input_Design
        {
            set { this.input_Design = (int)value; }
        }
        public int Input_OpVolt
        {
            set { this.input_OpVolt = value; }
        }

        public BNP_TechData_Input Input { get; set; } = new BNP_TechData_Input();

        #endregion

        #region Output
        public string Output_MC
        {
            get { return this.output_MC; }
        }

        public string Output_VR
        {
            get { return this.output_VR; }
        }

        public int Output_WR
        {
            get { return this.output_WR; }
        }

        public int Output_Mult
        {
            get { return this.output_Mult; }
        }

        public float Output_WC
        {
            get { return this.output_WC; }
        }

        public float Output_SCy
        {
            get { return this.output_SCy; }
        }

        public float Output_SCyy
        {
            get { return this.output_SCyy; }
        }

        public float Output_MCC
        {
            get { return this.output_MCC; }
        }

        public float Output_RLA14
        {
            get { return this.output_RLA14; }
        }

        public float Output_RLA15
        {
            get { return this.output_RLA15; }
        }

        public BNP_TechData_Output Output { get; set; } = new BNP_TechData_Output();

        #endregion

        public BNP_TechData(CalculationInput input, GlobalOptions options)
        {
            input_Typ = input.ComprType;
            input_Edition = Converter.EditionDLL(options.CountryGroup, options.UserGroup, options.CountryCode);
            input_Number = input.MotorID;
            // Goes through the Input_Design setter rather than the field, so the cast from enum to
            // int happens in one place.
            Input_Design = input.MotorDesign;
            input_OpVolt = input.MotorVoltage;
        }

        protected override void Execute()
        {
            Input.i_NPath = input_NPath;
            Input.i_Typ = input_Typ;
            Input.i_CC = input_Edition;
            Input.i_Number = input_Number;
            Input.i_Design = input_Design;
            Input.i_OpVolt = input_OpVolt;

            Output = TordalioFunction.TordalioDLL.BNP_TechData(Input);
            error = Output.result;

            // A nonzero code leaves every output field at its value from the last successful run,
            // or at its default if none has succeeded.
            if (error == 0)
            {
                output_MC = Output.o_MC;
                output_VR = Output.o_VR;
                output_WR = Output.o_WR;
                output_Mult = Output.o_Mult;
                output_WC = Output.o_WC;
                output_SCy = Output.o_SCy;
                output_SCyy = Output.o_SCyy;
                output_MCC = Output.o_MCC;
                output_RLA14 = Output.o_RLA14;
                output_RLA15 = Output.o_RLA15;
            }

        }
    }
}
