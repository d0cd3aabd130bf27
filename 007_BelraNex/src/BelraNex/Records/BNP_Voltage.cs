using System;
using System.Runtime.InteropServices;

namespace BelraNex
{
    /// <summary>
    /// Marshalled in place: sequential layout, so the field order is the native record's order.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public class BNP_Voltage_Input
    {
        public int i_CC;
        public int i_Freq;
        public int i_Modul;
    }

    /// <summary>
    /// Marshalled in place: sequential layout, so the field order is the native record's order.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public class BNP_Voltage_Output
    {
        public int result;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public int[] o_TVoltAry = new int[64];
    }
}
