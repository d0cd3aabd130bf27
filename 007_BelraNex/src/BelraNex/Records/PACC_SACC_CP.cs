using System;
using System.Runtime.InteropServices;

namespace BelraNex
{
    /// <summary>
    /// Marshalled in place: sequential layout, so the field order is the native record's order.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public class PACC_PCPDesign_Input
    {
        [MarshalAs(UnmanagedType.BStr)]
        public String i_RPath = "";
        public int i_Flags;
        [MarshalAs(UnmanagedType.BStr)]
        public String i_Ref = "";
        [MarshalAs(UnmanagedType.BStr)]
        public String i_Typ = "";
        public double i_Q;
        public double i_T0;
        public double i_TC;
    }

    /// <summary>
    /// Marshalled in place: sequential layout, so the field order is the native record's order.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public class PACC_PCPDesign_Output
    {
        public int result;
        [MarshalAs(UnmanagedType.BStr)]
        public String o_Typ = "";
        public double o_Q;
        public double o_P;
        public double o_DP;
        [MarshalAs(UnmanagedType.BStr)]
        public String o_Err = "";
    }

    /// <summary>
    /// Marshalled in place: sequential layout, so the field order is the native record's order.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public class SACC_CPDesign_Input
    {
        [MarshalAs(UnmanagedType.BStr)]
        public String i_RPath = "";
        public int i_Flags;
        [MarshalAs(UnmanagedType.BStr)]
        public String i_Ref = "";
        [MarshalAs(UnmanagedType.BStr)]
        public String i_Typ = "";
        public double i_Q;
        public double i_T0;
        public double i_TC;
    }

    /// <summary>
    /// Marshalled in place: sequential layout, so the field order is the native record's order.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public class SACC_CPDesign_Output
    {
        public int result;
        [MarshalAs(UnmanagedType.BStr)]
        public String o_Typ = "";
        public double o_Q;
        public double o_P;
        public double o_DP;
        [MarshalAs(UnmanagedType.BStr)]
        public String o_Err = "";
    }
}
