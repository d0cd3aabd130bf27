using System;
using System.Runtime.InteropServices;

namespace BelraNex
{
    /// <summary>
    /// Marshalled in place: sequential layout, so the field order is the native record's order.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public class BNP_Sup_Input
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
    public class BNP_Sup_Output
    {
        public int result;
        public int o_Number;
        public int o_Design;
        public int o_OpVolt;
        [MarshalAs(UnmanagedType.BStr)]
        public String o_MC = "";
        [MarshalAs(UnmanagedType.BStr)]
        public String o_VR = "";
    }
}
