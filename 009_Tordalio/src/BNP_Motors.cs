/*
 * Gathers a machine type, an edition and a power frequency, passes them to the BNP_Motors call of
 * TordalioFunction.TordalioDLL, and turns the motor entries it returns into a list of
 * BNPMotorsData plus the index of the standard motor. The values come from the properties, or from
 * the constructor that reads a CalculationInput and GlobalOptions. Execute copies them into Input
 * in one step just before the call. The call's result code is kept in error, and Data and
 * StandardMotorIndex are refilled only when that code is 0.
 */
using BelraNex;
using System;
using System.Collections.Generic;

namespace Tordalio
{
    public class BNP_Motors : TordalioFunction
    {
        private string nameplateFilePath = GlobalOptions.PathToNameplateFiles;
        private string machineType = string.Empty;
        private int edition;
        private enPowerFrequence frequenceId = enPowerFrequence.Hertz50;

        /// <summary>
        /// Stays -1 until a successful Execute, and a failed run keeps the previous value.
        /// </summary>
        private int standardMotorIndex = -1;

        private List<BNPMotorsData> data = new List<BNPMotorsData>();

        #region Input

        public string DefinitionFile
        {
            get { return this.nameplateFilePath; }
            set { this.nameplateFilePath = value; }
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

        public enPowerFrequence FrequenceId
        {
            get { return this.frequenceId; }
            set { this.frequenceId = value; }
        }

        public BNP_Motors_Input Input { get; set; } = new BNP_Motors_Input();

        #endregion

        #region Output
        public int StandardMotorIndex
        {
            get { return this.standardMotorIndex; }
        }

        public List<BNPMotorsData> Data
        {
            get { return this.data; }
        }

        public BNP_Motors_Output Output { get; set; } = new BNP_Motors_Output();

        #endregion

        public BNP_Motors()
        {

        }

        public BNP_Motors(CalculationInput input, GlobalOptions options)
        {
            this.machineType = input.ComprType;

            if (input.ModulID == enModulID.LH || input.ModulID == enModulID.LSH)
            {
                if (!string.IsNullOrEmpty(machineType))
                {
                    // For LH and LSH only the part after the first '/' is kept, so "A/B" gives
                    // "B". "A//B" also gives "B" because empty entries are dropped. A type with no
                    // second part makes index 1 throw IndexOutOfRangeException.
                    this.machineType = this.machineType.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries)[1];
                }
            }

            this.edition = Converter.EditionDLL(options.CountryGroup, options.UserGroup, options.CountryCode);
            this.frequenceId = input.PowerFrequence;
        }

        protected override void Execute()
        {
            Input.i_NPath = DefinitionFile;
            Input.i_Typ = MachineType;
            Input.i_CC = Edition;
            Input.i_Freq = (int)FrequenceId;

            Output = TordalioFunction.TordalioDLL.BNP_Motors(Input);
            error = Output.result;

            // The list is cleared before the result check, so after a failed call Data is empty
            // while StandardMotorIndex keeps its old value.
            data.Clear();

            if (error == 0)
            {
                this.standardMotorIndex = Output.o_Std;

                foreach (var item in Output.o_Data)
                {
                    var ret = new BNPMotorsData
                    {
                        motorid = item.Number,
                        design = EnumConverter<enMotorWindingType>.FromInt(item.Design),
                        opVolt = item.OpVolt,
                        motorCode = item.Motorcode
                    };

                    data.Add(ret);
                }
            }
        }
    }
}
