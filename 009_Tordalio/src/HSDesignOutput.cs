using BelraNex;

namespace Tordalio
{
    #region Structures

    /// <summary>
    /// HS design output structure
    /// </summary>
    public class HSDesignOutput
    {
        #region Output members

        internal string output_T = "";
        /// <summary>
        /// Output user group
        /// </summary>
        public string Output_T
        {
            get { return output_T; }
        }

        /// <summary>
        /// Mirrors VELVORADesignOutput, but all values are non-nullable and stay 0 until a caller
        /// inside the assembly fills them.
        /// </summary>
        internal int output_OP =0;

        public int Output_OP
        {
            get { return this.output_OP; }
        }
        internal int output_FCF = 0;
        internal int output_FCFmin = 0; // FC Frequency at min power
        internal int output_FCFmax = 0; // FC Frequency at max power
        internal double output_Q = 0;   // Evaporator capacity
        internal double output_Qmin = 0;// Evaporator capacity at min power
        internal double output_Qmax = 0;// Evaporator capacity at max power
        internal double output_QU = 0;  // Evaporator capacity at useful superheating
        internal double output_QN = 0;  // Real Evaporator capacity at nom point
        internal double output_QC = 0;  // Condenser capacity
        internal double output_QH = 0;  // Condenser capacity at superheating
        internal double output_P = 0;   // Power consumption
        internal double output_I = 0;   // Current
        internal double output_COS = 0; // cos(phi)
        internal double output_E = 0;   // Efficiency (COP)
        internal double output_EN = 0;  // Real Efficiency (COP)
        internal double output_VG = 0;  // Suction Vapour Specific Volume
        internal double output_M = 0;   // Global refrigerant massflow
        internal double output_ME = 0;  // Evaporator massflow
        internal double output_QS = 0;  // Noise Level
        /// <summary>
        /// Output TE
        /// </summary>
        internal double output_TE = 0;
        /// <summary>
        /// TE, PE and TL have public setters, while the other outputs are read-only from outside
        /// the assembly.
        /// </summary>
        public double Output_TE
        {
            get { return this.output_TE; }
            set { this.output_TE = value; }
        }
        /// <summary>
        /// Output PE
        /// </summary>
        internal double output_PE = 0;
        public double Output_PE
        {
            get { return this.output_PE; }
            set { this.output_PE = value; }
        }
        /// <summary>
        /// Output TL
        /// </summary>
        internal double output_TL = 0;
        public double Output_TL
        {
            get { return this.output_TL; }
            set { this.output_TL = value; }
        }
        internal double output_TH = 0;  // Condensing Temperature
        internal double output_QA = 0;  // Refrigerating capacity on secondary fluid (element)
        internal double output_VOL = 0; // Condensing air outlet massflow
        internal double output_TOL = 0; // Condensing air Outlet Temperature
        internal double output_TJ = 0;  // Mean heat Exhaust Temperature
        internal double output_PJ = 0;  // Mean heat Exhaust Pressure
        internal int output_Hint = 0;   // Method internal code

        public int Output_FCF
        {
            get { return this.output_FCF; }
        }

        public int Output_FCFmin
        {
            get { return this.output_FCFmin; }
        }

        public int Output_FCFmax
        {
            get { return this.output_FCFmax; }
        }

        public double Output_Q
        {
            get { return this.output_Q; }
        }

        public double Output_Qmin
        {
            get { return this.output_Qmin; }
        }

        public double Output_Qmax
        {
            get { return this.output_Qmax; }
        }

        public double Output_QU
        {
            get { return this.output_QU; }
        }

        public double Output_QN
        {
            get { return this.output_QN; }
        }

        public double Output_QC
        {
            get { return this.output_QC; }
        }

        public double Output_QH
        {
            get { return this.output_QH; }
        }

        public double Output_P
        {
            get { return this.output_P; }
        }

        public double Output_I
        {
            get { return this.output_I; }
        }

        public double Output_COS
        {
            get { return this.output_COS; }
        }

        public double Output_E
        {
            get { return this.output_E; }
        }

        public double Output_EN
        {
            get { return this.output_EN; }
        }

        public double Output_VG
        {
            get { return this.output_VG; }
        }

        public double Output_M
        {
            get { return this.output_M; }
        }

        public double Output_ME
        {
            get { return this.output_ME; }
        }

        public double Output_QS
        {
            get { return this.output_QS; }
        }

        public double Output_TH
        {
            get { return this.output_TH; }
        }

        public double Output_QA
        {
            get { return this.output_QA; }
        }

        public double Output_VOL
        {
            get { return this.output_VOL; }
        }

        public double Output_TOL
        {
            get { return this.output_TOL; }
        }

        public double Output_TJ
        {
            get { return this.output_TJ; }
        }

        public double Output_PJ
        {
            get { return this.output_PJ; }
        }

        public int Output_Hint
        {
            get { return this.output_Hint; }
        }
        #endregion
    }
    #endregion

}
