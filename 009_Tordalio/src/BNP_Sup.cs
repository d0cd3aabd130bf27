/*
 * Fetches further data for one motor of a machine type. The constructor takes the type, motor id,
 * winding design and voltage from a CalculationInput and the edition from GlobalOptions. Execute
 * passes these, with the definition file, to the BNP_Sup call of TordalioFunction.TordalioDLL.
 * When the result code kept in error is 0, it stores the returned motor code and voltage range. It
 * also stores the motor id, design and voltage that the call sends back, in separate Out fields,
 * so the values that were sent stay unchanged.
 */
using BelraNex;
using System;

namespace Tordalio
{
    public class BNP_Sup : TordalioFunction
    {
        /// <summary>
        /// Starts empty and the constructor leaves it so, unlike the path fields of the other
        /// calls, so i_NPath gets a path only if DefinitionFile is set.
        /// </summary>
        private string definitionFile = string.Empty;
        private string machineType = string.Empty;
        private int edition;
        private int motorId;
        private enMotorWindingType motorDesign = enMotorWindingType.Dreieck;
        private int voltage;
        private string motorCode;
        private string voltageRange;
        private int outMotorId;
        private enMotorWindingType outMotorDesign = enMotorWindingType.Dreieck;
        private int outVoltage;


        #region Input
        public string DefinitionFile
        {
            get { return this.definitionFile; }
            set { this.definitionFile = value; }
        }
        public string MachineType
        {
            get { return this.machineType; }
            set { this.machineType = value; }
        }
        public int Edition
        {
            get { return this.edition; }
            set { this.edition = value; }
        }

        /// <summary>
        /// Read-only here, so motorId and motorDesign can be given only through the constructor.
        /// </summary>
        public int MotorId
        {
            get { return this.motorId; }
        }

        public enMotorWindingType MotorDesign
        {
            get { return this.motorDesign; }
        }

        public int Voltage
        {
            get { return this.voltage; }
            set { this.voltage = value; }
        }

        public BNP_Sup_Input Input { get; set; } = new BNP_Sup_Input();

        #endregion

        #region Output
        public string MotorCode
        {
            get { return this.motorCode; }
        }

        public string VoltageRange
        {
            get { return this.voltageRange; }
        }

        public int OutMotorId
        {
            get { return this.outMotorId; }
            set { this.outMotorId = value; }
        }

        public enMotorWindingType OutMotorDesign
        {
            get { return this.outMotorDesign; }
            set { this.outMotorDesign = value; }
        }

        public int OutVoltage
        {
            get { return this.outVoltage; }
            set { this.outVoltage = value; }
        }

        public BNP_Sup_Output Output { get; set; } = new BNP_Sup_Output();

        #endregion

        public BNP_Sup(CalculationInput input, GlobalOptions options)
        {
            MachineType = input.ComprType;
            Edition = Converter.EditionDLL(options.CountryGroup, options.UserGroup, options.CountryCode);
            motorId = input.MotorID;
            motorDesign = input.MotorDesign;
            voltage = input.MotorVoltage;
        }

        protected override void Execute()
        {
            Input.i_NPath = DefinitionFile;
            Input.i_Typ = MachineType;
            Input.i_CC = Edition;
            Input.i_Number = MotorId;
            // The enum is passed as its underlying int value.
            Input.i_Design = (int)MotorDesign;
            Input.i_OpVolt = Voltage;

            Output = TordalioFunction.TordalioDLL.BNP_Sup(Input);
            error = Output.result;

            // On a nonzero code every output keeps its previous value, so the Out fields still
            // hold their defaults or the results of the last successful run.
            if (error == 0)
            {
                this.motorCode = Output.o_MC;
                this.voltageRange = Output.o_VR;

                this.outMotorId = Output.o_Number;
                this.outMotorDesign = EnumConverter<enMotorWindingType>.FromInt(Output.o_Design);
                this.outVoltage = Output.o_OpVolt;
            }
        }
    }
}
