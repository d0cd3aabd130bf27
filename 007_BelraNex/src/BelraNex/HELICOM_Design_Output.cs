/*
 * Holds the reply to a HELICOM design request. Nearly every value comes as a pair suffixed 1 and
 * 2, giving two parallel sets of results. The pairs sit alongside the texts o_T1 and o_T2, three
 * hint codes, a result code and an error text. Unlike Native_CS_Design_Output, most numbers here
 * are nullable doubles.
 */
using System;

namespace BelraNex
{
	[System.Serializable]
	public class HELICOM_Design_Output
	{
        public int result;
        public String o_T1 = "";
        public String o_T2 = "";
        public int o_OP1;
        public int o_OP2;
        public float o_CR1;
        public float o_CR2;


        public int o_Hint1;
        public int o_Hint2;
        public int o_Hint3;

        /// <summary>
        /// The o_Q, o_QU, o_VG and o_M pairs are plain doubles and read 0 when unset. The other
        /// double pairs below are nullable.
        /// </summary>
        public double o_Q1;
        public double o_Q2;

        /// <summary>
        /// Nullable fields start at 0, so a fresh object shows 0 until something assigns a value or
        /// null. Readers must still handle null.
        /// </summary>
        public double? o_Qmin1 = 0;
        public double? o_Qmin2 = 0;
        public double? o_Qmax1 = 0;
        public double? o_Qmax2 = 0;
        public double o_QU1;
        public double o_QU2;
        public double? o_QN1 = 0;
        public double? o_QN2 = 0;
        public double? o_QC1 = 0;
        public double? o_QC2 = 0;
        public double? o_QH1 = 0;
        public double? o_QH2 = 0;
        /// <summary>
        /// These two are named without the o_ prefix their neighbours use, so code that matches
        /// fields by name must use these names.
        /// </summary>
        public double? output_1 = 0;
        public double? output_2 = 0;
        public double? o_I1 = 0;
        public double? o_I2 = 0;
        public double? o_COS1 = 0;
        public double? o_COS2 = 0;
        public double? o_E1 = 0;
        public double? o_E2 = 0;
        public double? o_EN1 = 0;
        public double? o_EN2 = 0;
        public double o_VG1;
        public double o_VG2;
        public double o_M1;
        public double o_M2;
        public double? o_ME1 = 0;
        public double? o_ME2 = 0;
        public double? o_QS1 = 0;
        public double? o_QS2 = 0;
        public double? o_TE1 = 0;
        public double? o_TE2 = 0;
        public double? o_PE1 = 0;
        public double? o_PE2 = 0;
        public double? o_TL1 = 0;
        public double? o_TL2 = 0;
        public double? o_TH1 = 0;
        public double? o_TH2 = 0;
        public double? o_QA1 = 0;
        public double? o_QA2 = 0;
        public double? o_VOL1 = 0;
        public double? o_VOL2 = 0;
        public double? o_TOL1 = 0;
        public double? o_TOL2 = 0;
        public double? o_TJ1 = 0;
        public double? o_TJ2 = 0;
        public double? o_PJ1 = 0;
        public double? o_PJ2 = 0;
        public double? o_U1 = 0;
        public double? o_U2 = 0;

        /// <summary>
        /// o_VR1 and o_VR2 have no counterpart in Native_CS_Design_Output.
        /// </summary>
        public String o_VR1 = "";
        public String o_VR2 = "";

        /// <summary>
        /// Starts as "". string.IsNullOrEmpty covers both the untouched value and a null one.
        /// </summary>
        public String o_Err = "";
    }
}
