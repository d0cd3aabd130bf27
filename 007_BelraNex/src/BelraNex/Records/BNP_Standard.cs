using System;
using System.Runtime.InteropServices;

namespace BelraNex
{
    /// <summary>
    /// Marshalled in place: sequential layout, so the field order is the native record's order.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public class BNP_Standard_Input
    {
        [MarshalAs(UnmanagedType.BStr)]
        public String i_NPath = "";
        [MarshalAs(UnmanagedType.BStr)]
        public String i_Typ = "";
        public int i_CC;
        public int i_Freq;
    }

    /// <summary>
    /// Marshalled in place: sequential layout, so the field order is the native record's order.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public class BNP_Standard_Output
    {
        public int result;
        public int o_Number;
        public int o_Design;
        public int o_OpVolt;
        public float o_Factor;
        [MarshalAs(UnmanagedType.BStr)]
        public String o_MC = "";
        [MarshalAs(UnmanagedType.BStr)]
        public String o_VR = "";
    }
}
