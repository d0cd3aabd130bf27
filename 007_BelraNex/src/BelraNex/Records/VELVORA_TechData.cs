using System;
using System.Runtime.InteropServices;

namespace BelraNex
{
    /// <summary>
    /// Marshalled in place: sequential layout, so the field order is the native record's order.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public class VELVORA_TechData_Input
    {
        public int i_CC;
        [MarshalAs(UnmanagedType.BStr)]
        public String i_Typ = "";
        public int i_Net;
    }

    /// <summary>
    /// Marshalled in place: sequential layout, so the field order is the native record's order.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public class VELVORA_TechData_Output
    {
        public int result;
        public int o_Mult;
        public float o_PC;
    }
}
