/*
 * Looks up one standard motor for a machine type. Execute copies the path, type, edition and
 * frequency into Input and calls BNP_Standard on TordalioFunction.TordalioDLL, keeping the result
 * code in error. Only when that code is 0 does it copy the number, design, voltage, factor and the
 * MC and VR strings into the fields read by the Output_ properties.
 */
using BelraNex;

namespace Tordalio
{
    public class BNP_Standard : TordalioFunction
    {
        private string input_NPath = GlobalOptions.PathToNameplateFiles;
        /// <summary>
        /// This public field has no constructor to fill it, so it stays 0 unless the caller sets it
        /// before Execute.
        /// </summary>
        public int input_Edition;
        private string input_Typ = string.Empty;
        private int input_Freq = 1;

        private int output_Number;
        private int output_Design;
        private int output_OpVolt;
        private float output_Factor;
        private string output_MC;
        private string output_VR;

        #region Input
        public string Input_Typ
        {
            set { this.input_Typ = value; }
        }

        public enPowerFrequence Input_Freq
        {
            set { this.input_Freq = (int)value; }
        }


        public BNP_Standard_Input Input { get; set; } = new BNP_Standard_Input();

        #endregion

        #region Output
        public int Output_Number
        {
            get { return this.output_Number; }
        }

        public enMotorWindingType Output_Design
        {
            // Converted from the stored int on every read.
            get { return EnumConverter<enMotorWindingType>.FromInt(output_Design); }
        }

        public int Output_OpVolt
        {
            get { return this.output_OpVolt; }
        }

        public float Output_Factor
        {
            get { return this.output_Factor; }
        }

        public string Output_MC
        {
            get { return this.output_MC; }
        }

        public string Output_VR
        {
            get { return this.output_VR; }
        }

        public BNP_Standard_Output Output { get; set; } = new BNP_Standard_Output();

        #endregion

        protected override void Execute()
        {
            Input.i_NPath = input_NPath;
            Input.i_Typ = input_Typ;
            Input.i_CC = input_Edition;
            Input.i_Freq = input_Freq;

            Output = TordalioFunction.TordalioDLL.BNP_Standard(Input);
            error = Output.result;

            // On a nonzero code the output fields keep the values from the last successful run, or
            // their defaults if none has succeeded.
            if (error == 0)
            {
                output_Number = Output.o_Number;
                output_Design = Output.o_Design;
                output_OpVolt = Output.o_OpVolt;
                output_Factor = Output.o_Factor;
                output_MC = Output.o_MC;
                output_VR = Output.o_VR;
            }

        }
    }
}
