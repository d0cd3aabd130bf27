using System;
using System.Runtime.InteropServices;

namespace BelraNex
{
    /// <summary>
    /// Marshalled in place: sequential layout, so the field order is the native record's order.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public class BNP_TechData_Input
    {
        [MarshalAs(UnmanagedType.BStr)]
        public String i_NPath = "";
        [MarshalAs(UnmanagedType.BStr)]
        public String i_Typ = "";
        public int i_CC;
        public int i_Number;
        public int i_Design;
        public int i_OpVolt;
    }

    /// <summary>
    /// Marshalled in place: sequential layout, so the field order is the native record's order.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public class BNP_TechData_Output
    {
        public int result;
        [MarshalAs(UnmanagedType.BStr)]
        public String o_MC = "";
        [MarshalAs(UnmanagedType.BStr)]
        public String o_VR = "";
        public int o_WR;
        public int o_Mult;
        public float o_WC;
        public float o_SCy;
        public float o_SCyy;
        public float o_MCC;
        public float o_RLA14;
        public float o_RLA15;
    }

    /// <summary>
    /// Marshalled in place: sequential layout, so the field order is the native record's order.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public class BNP_TechDataS_Input
    {
        [MarshalAs(UnmanagedType.BStr)]
        public String i_NPath = "";
        [MarshalAs(UnmanagedType.BStr)]
        public String i_Typ = "";
        public int i_CC;
        public int i_Number;
        public int i_Design;
        public int i_OpVolt;
    }

    /// <summary>
    /// Marshalled in place: sequential layout, so the field order is the native record's order.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public class BNP_TechDataS_Output
    {
        public int result;
        [MarshalAs(UnmanagedType.BStr)]
        public String o_MC = "";
        [MarshalAs(UnmanagedType.BStr)]
        public String o_VR = "";
        public int o_WR;
        public int o_Mult;
        [MarshalAs(UnmanagedType.BStr)]
        public String o_WC = "";
        [MarshalAs(UnmanagedType.BStr)]
        public String o_SCy = "";
        [MarshalAs(UnmanagedType.BStr)]
        public String o_SCyy = "";
        [MarshalAs(UnmanagedType.BStr)]
        public String o_MCC = "";
        [MarshalAs(UnmanagedType.BStr)]
        public String o_RLA14 = "";
        [MarshalAs(UnmanagedType.BStr)]
        public String o_RLA15 = "";
    }
}
