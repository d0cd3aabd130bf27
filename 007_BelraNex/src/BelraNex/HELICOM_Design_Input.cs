/*
 * Carries the inputs of a HELICOM design request as plain public fields with no logic;
 * BriroLixApiService.HELICOM posts it as the request body. It has every field of
 * Native_CS_Design_Input plus seven HELICOM-only fields.
 */
using System;

namespace BelraNex
{
    [System.Serializable]
    public class HELICOM_Design_Input
    {
        /// <summary>
        /// Strings start as "" rather than null, so an unset path or type is sent as an empty
        /// string.
        /// </summary>
        public String i_RPath = "";
        public String i_NPath = "";
        /// <summary>
        /// i_Application and the two defaults below are the only non-zero starting values. Every
        /// other numeric field starts at 0, and i_IsUL starts at false.
        /// </summary>
        public int i_Application = 4;
        public int i_Flags;
        public int i_Serie;
        public String i_Typ = "";
        public int i_CC;
        public String i_Ref = "";
        public int i_MotorVersion = 1;
        public double i_Frequency = 100;
        public double i_Q;
        public double i_T0;
        public double i_TC;
        public double i_TS;
        public double i_TL;
        public int i_TM;
        public double i_TLC;

        public int i_TOC;
        public double i_TOL;
        public double i_TN;
        public int i_NET;
        public int i_DS;
        public int i_OV;
        public int i_FI;
        public int i_FCV;
        public int i_FCOF;
        public int i_OP;
        public float i_CR;
        public bool i_IsUL;
        public int i_Slider;

        public int i_ViSetup;

        public int i_VolumeDisplacement;
    }
}
