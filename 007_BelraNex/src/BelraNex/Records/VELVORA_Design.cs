/*
 * Holds the design request and result in two forms: plain managed classes and sequential-layout
 * Native classes that carry the same fields as BSTR strings and fixed-size numbers. The managed
 * forms hold more than the Native ones. The input adds i_IsUL and the computed i_ProductTypes, and
 * the output uses nullable doubles for many values. The managed classes therefore cannot be
 * marshalled in place of the Native ones. Only the Native classes' field order is bound to the
 * native record.
 */
using System;
using System.Runtime.InteropServices;

namespace BelraNex
{
    /// <summary>
    /// Has no StructLayout, so its field order binds nothing. It matches
    /// VELVORA_Design_Input_Native field for field apart from i_IsUL and i_ProductTypes.
    /// </summary>
    [System.Serializable]
    public class VELVORA_Design_Input
    {
        public String i_RPath = "";
        public String i_NPath = "";
        public int i_Flags;
        public int i_Serie;
        public int i_Method;
        /// <summary>
        /// i_ProductTypes is derived from this value on every read: null or empty gives a new empty
        /// array, and any other value v gives a new one-element array { v }. Changing an element of
        /// that array does not change i_Typ.
        /// </summary>
        public String i_Typ = "";
        // The platform API reads the chosen type under this name (empty in capacity mode).
        public String[] i_ProductTypes => String.IsNullOrEmpty(i_Typ) ? new String[0] : new[] { i_Typ };
        public int i_CC;
        public String i_Ref = "";
        public double i_Q;
        public double i_T0;
        public double i_TC;
        public double i_TS;
        public double i_TL;
        public double i_TN;
        public int i_NET;
        public int i_DS;
        public int i_OV;
        public int i_FI;
        public int i_FCF;
        public int i_FCV;
        public int i_FCOF;
        public int i_FCMV;
        public int i_OP;
        public float i_CR;
        /// <summary>
        /// i_IsUL has no counterpart in VELVORA_Design_Input_Native.
        /// </summary>
        public bool i_IsUL;
    }

    /// <summary>
    /// Same names as VELVORA_Design_Output_Native, where every value is a plain double or int.
    /// </summary>
    [System.Serializable]
    public class VELVORA_Design_Output
    {
        public int result;
        public String o_T1 = "";
        public String o_T2 = "";
        public int o_OP1;
        public int o_OP2;
        public int o_FCF1;
        public int o_FCF2;
        /// <summary>
        /// o_FCFmin1 through o_FCFmax2 are doubles here and in the Native output, while o_FCF1 and
        /// o_FCF2 are ints.
        /// </summary>
        public double o_FCFmin1;
        public double o_FCFmin2;
        public double o_FCFmax1;
        public double o_FCFmax2;
        public double o_Q1;
        public double o_Q2;
        /// <summary>
        /// The nullable fields default to 0 rather than null, so a fresh instance reports zeros;
        /// null appears only if a caller assigns it.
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
        public double? o_TH1 = 0;
        public double? o_TH2 = 0;
        public double o_PC1;
        public double o_PC2;
        public int o_Hint1;
        public int o_Hint2;
        public String o_Err = "";
    }

    /// <summary>
    /// Marshalled in place: sequential layout, so the field order is the native record's order.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public class VELVORA_Design_Input_Native
    {
        /// <summary>
        /// Mirrors the managed input minus i_IsUL, so a field change in one class has to be
        /// repeated in the other to keep the two aligned.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public String i_RPath = "";
        [MarshalAs(UnmanagedType.BStr)]
        public String i_NPath = "";
        public int i_Flags;
        public int i_Serie;
        public int i_Method;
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
        public int i_DS;
        public int i_OV;
        public int i_FI;
        public int i_FCF;
        public int i_FCV;
        public int i_FCOF;
        public int i_FCMV;
        public int i_OP;
        /// <summary>
        /// Its 4-byte float type has to match the native field, since it is the last member and
        /// sets the record's end.
        /// </summary>
        public float i_CR;
    }

    /// <summary>
    /// Marshalled in place: sequential layout, so the field order is the native record's order.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public class VELVORA_Design_Output_Native
    {
        /// <summary>
        /// Every value here is a plain double or int, so null cannot occur. Any move of a field or
        /// a change between int and double shifts the offsets of all later fields, including the
        /// BSTR o_Err at the end.
        /// </summary>
        public int result;
        [MarshalAs(UnmanagedType.BStr)]
        public String o_T1 = "";
        [MarshalAs(UnmanagedType.BStr)]
        public String o_T2 = "";
        public int o_OP1;
        public int o_OP2;
        public int o_FCF1;
        public int o_FCF2;
        public double o_FCFmin1;
        public double o_FCFmin2;
        public double o_FCFmax1;
        public double o_FCFmax2;
        public double o_Q1;
        public double o_Q2;
        public double o_Qmin1;
        public double o_Qmin2;
        public double o_Qmax1;
        public double o_Qmax2;
        public double o_QU1;
        public double o_QU2;
        public double o_QN1;
        public double o_QN2;
        public double o_QC1;
        public double o_QC2;
        public double o_QH1;
        public double o_QH2;
        public double output_1;
        public double output_2;
        public double o_I1;
        public double o_I2;
        public double o_COS1;
        public double o_COS2;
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
        public double o_PC1;
        public double o_PC2;
        public int o_Hint1;
        public int o_Hint2;
        [MarshalAs(UnmanagedType.BStr)]
        public String o_Err = "";
    }
}
