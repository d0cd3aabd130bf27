/*
 * Gets the list of voltages for an edition, a power frequency and a module. Execute sends all
 * three as ints to the BNP_Voltage call of TordalioFunction.TordalioDLL and keeps its result code
 * in error.
 */
using BelraNex;
using System.Collections.Generic;

namespace Tordalio
{
    public class BNP_Voltage : TordalioFunction
    {
        /// <summary>
        /// Defaults to 0 and nothing here fills it, so the caller sets Edition before Execute.
        /// </summary>
        private int edition;
        private enPowerFrequence frequenceId = enPowerFrequence.Hertz50;
        private enModulID moduleId = enModulID.VELVORA;

        private List<int> voltages = new List<int>();

        #region Input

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

        public enModulID ModuleId
        {
            get { return this.moduleId; }
            set { this.moduleId = value; }
        }

        public BNP_Voltage_Input Input { get; set; } = new BNP_Voltage_Input();

        #endregion

        #region Output

        public List<int> Voltages
        {
            get { return this.voltages; }
            set { this.voltages = value; }
        }

        public BNP_Voltage_Output Output { get; set; } = new BNP_Voltage_Output();

        #endregion

        public BNP_Voltage() { }

        protected override void Execute()
        {
            Input.i_CC = this.edition;
            Input.i_Freq = (int)this.frequenceId;
            Input.i_Modul = (int)this.moduleId;

            Output = TordalioFunction.TordalioDLL.BNP_Voltage(Input);
            error = Output.result;

            // The list is cleared first, so a failed call or a null o_TVoltAry leaves Voltages
            // empty. If a list was assigned through the setter, that list is the one cleared and
            // refilled.
            this.voltages.Clear();

            if (error == 0 && Output.o_TVoltAry != null)
            {
                this.voltages.AddRange((IEnumerable<int>)Output.o_TVoltAry);
            }
        }
    }
}
