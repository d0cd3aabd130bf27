/*
 * Declares two parallel pairs of in-place marshalled records, one for an OHF design call and one
 * for an OHK design call. Both inputs have the same fields in the same order, but the outputs
 * differ, so each call needs its own output type. All strings cross as BSTRs and every layout is
 * sequential, so field order and width must match the native records exactly.
 */
using System;
using System.Runtime.InteropServices;

namespace BelraNex
{
    /// <summary>
    /// Marshalled in place: sequential layout, so the field order is the native record's order.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public class OHF_Design_Input
    {
        [MarshalAs(UnmanagedType.BStr)]
        public String i_RPath = "";
        [MarshalAs(UnmanagedType.BStr)]
        public String i_NPath = "";
        public int i_Flags;
        public int i_Serie;
        [MarshalAs(UnmanagedType.BStr)]
        public String i_Typ = "";
        public int i_CC;
        [MarshalAs(UnmanagedType.BStr)]
        public String i_Ref = "";
        /// <summary>
        /// No int sits between i_TL and i_TN here, unlike HS_Design_Input, so i_Q through i_TN form
        /// one unbroken run of six doubles.
        /// </summary>
        public double i_Q;
        public double i_T0;
        public double i_TC;
        public double i_TS;
        public double i_TL;
        public double i_TN;
        /// <summary>
        /// Three ints close the record. The marshalled size is rounded up to a multiple of 8
        /// because the record contains doubles.
        /// </summary>
        public int i_NET;
        public int i_OV;
        public int i_OP;
    }

    /// <summary>
    /// Marshalled in place: sequential layout, so the field order is the native record's order.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public class OHF_Design_Output
    {
        public int result;
        [MarshalAs(UnmanagedType.BStr)]
        public String o_T1 = "";
        [MarshalAs(UnmanagedType.BStr)]
        public String o_T2 = "";
        public double o_Q1;
        public double o_Q2;
        public double o_QU1;
        public double o_QU2;
        public double o_QN1;
        public double o_QN2;
        public double o_QC1;
        public double o_QC2;
        public double o_QH1;
        public double o_QH2;
        public double o_P1;
        public double o_P2;
        /// <summary>
        /// The o_CV1/o_CV2 pair exists only in the OHF reply. The OHK reply instead has o_OP1/o_OP2
        /// after the strings, plus o_MP, o_MT and o_SP pairs.
        /// </summary>
        public double o_CV1;
        public double o_CV2;
        public double o_E1;
        public double o_E2;
        public double o_EN1;
        public double o_EN2;
        public double o_VG1;
        public double o_VG2;
        public double o_M1;
        public double o_M2;
        public double o_TH1;
        public double o_TH2;
        /// <summary>
        /// Both replies end with two hint ints and a BSTR error text after the last double pair.
        /// </summary>
        public int o_Hint1;
        public int o_Hint2;
        [MarshalAs(UnmanagedType.BStr)]
        public String o_Err = "";
    }

    /// <summary>
    /// Marshalled in place: sequential layout, so the field order is the native record's order.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public class OHK_Design_Input
    {
        [MarshalAs(UnmanagedType.BStr)]
        public String i_RPath = "";
        [MarshalAs(UnmanagedType.BStr)]
        public String i_NPath = "";
        public int i_Flags;
        public int i_Serie;
        [MarshalAs(UnmanagedType.BStr)]
        public String i_Typ = "";
        public int i_CC;
        [MarshalAs(UnmanagedType.BStr)]
        public String i_Ref = "";
        public double i_Q;
        public double i_T0;
        public double i_TC;
        public double i_TS;
        public double i_TL;
        public double i_TN;
        public int i_NET;
        public int i_OV;
        /// <summary>
        /// Field for field the same as OHF_Design_Input, but a separate type, so either can change
        /// without the other.
        /// </summary>
        public int i_OP;
    }

    /// <summary>
    /// Marshalled in place: sequential layout, so the field order is the native record's order.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public class OHK_Design_Output
    {
        public int result;
        [MarshalAs(UnmanagedType.BStr)]
        public String o_T1 = "";
        [MarshalAs(UnmanagedType.BStr)]
        public String o_T2 = "";
        /// <summary>
        /// Two ints follow the two BSTR slots. In a 64-bit process they fill offsets 24 to 32, so
        /// o_Q1 starts at 32 with no padding.
        /// </summary>
        public int o_OP1;
        public int o_OP2;
        public double o_Q1;
        public double o_Q2;
        public double o_QU1;
        public double o_QU2;
        public double o_QN1;
        public double o_QN2;
        public double o_QC1;
        public double o_QC2;
        public double o_QH1;
        public double o_QH2;
        public double o_P1;
        public double o_P2;
        public double o_E1;
        public double o_E2;
        public double o_EN1;
        public double o_EN2;
        public double o_VG1;
        public double o_VG2;
        public double o_M1;
        public double o_M2;
        public double o_MP1;
        public double o_MP2;
        public double o_MT1;
        public double o_MT2;
        public double o_SP1;
        public double o_SP2;
        public double o_TH1;
        public double o_TH2;
        public int o_Hint1;
        public int o_Hint2;
        [MarshalAs(UnmanagedType.BStr)]
        public String o_Err = "";
    }
}
