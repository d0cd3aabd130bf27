/*
 * Holds one of the two result sets of the design calculation. CS_Design creates two instances up
 * front and, after a call that reports no error, writes every internal field from the paired
 * results. Callers then read the values through the properties. Most properties are read-only, but
 * TE, PE and TL also have setters, so a caller can replace those values. An instance that was
 * never filled reports an empty T string and zeros for every number, because each nullable field
 * starts at 0.0 instead of null.
 */
namespace Tordalio
{
    using BelraNex;

    public class CSDesignOutput
    {
        /// <summary>
        /// Starts as an empty string, so Output_T never returns null before the first successful
        /// run.
        /// </summary>
        internal string output_T = "";
        internal int output_OP;
        internal float output_CR;
        internal double output_Q;
        /// <summary>
        /// Nullable results start at 0.0, so an unfilled instance reads as zero and not null; a
        /// successful run replaces the value with whatever the external result holds.
        /// </summary>
        internal double? output_Qmin = 0.0;
        internal double? output_Qmax = 0.0;
        internal double output_QU;
        internal double? output_QN = 0.0;
        internal double? output_QC = 0.0;
        internal double? output_QH = 0.0;
        internal double? output_P = 0.0;
        internal double? output_I = 0.0;
        internal double? output_COS = 0.0;
        internal double? output_E = 0.0;
        internal double? output_EN = 0.0;
        internal double output_VG;
        internal double output_M;
        internal double? output_ME = 0.0;
        internal double output_QS;
        internal double output_TE;
        internal double output_PE;
        internal double output_TL;
        internal double? output_TH = 0.0;
        internal double? output_QA = 0.0;
        internal double? output_VOL = 0.0;
        internal double? output_TOL = 0.0;
        internal double? output_TJ = 0.0;
        internal double? output_PJ = 0.0;
        /// <summary>
        /// Per-set hint code. Hint3 on CS_Design is stored separately and is not kept here.
        /// </summary>
        internal int output_Hint;

        public string Output_T =>
            this.output_T;

        public int Output_OP =>
            this.output_OP;

        public float Output_CR =>
            this.output_CR;

        public double Output_Q =>
            this.output_Q;

        public double? Output_Qmin =>
            this.output_Qmin;

        public double? Output_Qmax =>
            this.output_Qmax;

        public double Output_QU =>
            this.output_QU;

        public double? Output_QN =>
            this.output_QN;

        public double? Output_QC =>
            this.output_QC;

        public double? Output_QH =>
            this.output_QH;

        public double? Output_P =>
            this.output_P;

        public double? Output_I =>
            this.output_I;

        public double? Output_COS =>
            this.output_COS;

        public double? Output_E =>
            this.output_E;

        public double? Output_EN =>
            this.output_EN;

        public double Output_VG =>
            this.output_VG;

        public double Output_M =>
            this.output_M;

        public double? Output_ME =>
            this.output_ME;

        public double Output_QS =>
            this.output_QS;

        /// <summary>
        /// Unlike most results, TE is writable, so a caller can adjust it after a run. The next
        /// successful Execute overwrites it again.
        /// </summary>
        public double Output_TE
        {
            get => 
                this.output_TE;
            set => 
                this.output_TE = value;
        }

        /// <summary>
        /// PE is writable for the same reason as TE and is also overwritten by the next successful
        /// run.
        /// </summary>
        public double Output_PE
        {
            get => 
                this.output_PE;
            set => 
                this.output_PE = value;
        }

        /// <summary>
        /// TL is writable like TE and PE and is overwritten in the same way.
        /// </summary>
        public double Output_TL
        {
            get => 
                this.output_TL;
            set => 
                this.output_TL = value;
        }

        public double? Output_TH =>
            this.output_TH;

        public double? Output_QA =>
            this.output_QA;

        public double? Output_VOL =>
            this.output_VOL;

        public double? Output_TOL =>
            this.output_TOL;

        public double? Output_TJ =>
            this.output_TJ;

        public double? Output_PJ =>
            this.output_PJ;

        public int Output_Hint =>
            this.output_Hint;
    }
}
