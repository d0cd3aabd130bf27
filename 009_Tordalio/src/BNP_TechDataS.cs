/*
 * Calls BNP_TechDataS on TordalioFunction.TordalioDLL with the same inputs as BNP_TechData. The
 * difference is that WC, SCy, SCyy, MCC, RLA14 and RLA15 come back as strings instead of floats.
 * The inputs come from the constructor that reads a CalculationInput and GlobalOptions, or from
 * the setters after the parameterless constructor. Execute copies them into Input, stores the
 * result code in error, and copies the outputs only when that code is 0.
 */
using BelraNex;
using System;

namespace Tordalio
{
    public class BNP_TechDataS : TordalioFunction
    {
        /// <summary>
        /// Fixed at creation from GlobalOptions.PathToNameplateFiles, and no property changes it.
        /// </summary>
        private string input_NPath = GlobalOptions.PathToNameplateFiles;
        public int input_Edition;
        private string input_Typ = string.Empty;
        private int input_Number;
        /// <summary>
        /// Holds the enum after the Input_Design setter has cast it to int.
        /// </summary>
        private int input_Design;
        private int input_OpVolt;

        private string output_MC;
        private string output_VR;
        private int output_WR;
        private int output_Mult;
        /// <summary>
        /// From here on the values arrive as text and are stored without being parsed.
        /// </summary>
        private string output_WC;
        private string output_SCy;
        private string output_SCyy;
        private string output_MCC;
        private string output_RLA14;
        private string output_RLA15;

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

        public BNP_TechDataS_Input Input { get; set; } = new BNP_TechDataS_Input();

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

        public string Output_WC
        {
            get { return this.output_WC; }
        }

        public string Output_SCy
        {
            get { return this.output_SCy; }
        }

        public string Output_SCyy
        {
            get { return this.output_SCyy; }
        }

        public string Output_MCC
        {
            get { return this.output_MCC; }
        }

        public string Output_RLA14
        {
            get { return this.output_RLA14; }
        }

        public string Output_RLA15
        {
            get { return this.output_RLA15; }
        }

        public BNP_TechDataS_Output Output { get; set; } = new BNP_TechDataS_Output();

        #endregion

        /// <summary>
        /// Leaves the edition, number, design and voltage at 0 and the type empty, so callers set
        /// them through the setters and the public input_Edition field before Execute.
        /// </summary>
        public BNP_TechDataS()
        {
        }

        public BNP_TechDataS(CalculationInput input, GlobalOptions options)
        {
            input_Typ = input.ComprType;
            input_Edition = Converter.EditionDLL(options.CountryGroup, options.UserGroup, options.CountryCode);
            input_Number = input.MotorID;
            // Assigned through the property so that its setter casts the enum to int.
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

            Output = TordalioFunction.TordalioDLL.BNP_TechDataS(Input);
            error = Output.result;

            // On a nonzero code the string outputs stay null unless an earlier run succeeded.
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
