using System;
using System.Runtime.InteropServices;

namespace BelraNex
{
    /// <summary>
    /// Marshalled in place: sequential layout, so the field order is the native record's order.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public class TE_TempPress_Input
    {
        [MarshalAs(UnmanagedType.BStr)]
        public String i_RPath = "";
        public int i_Flags;
        [MarshalAs(UnmanagedType.BStr)]
        public String i_Ref = "";
        public double i_T;
    }

    /// <summary>
    /// Marshalled in place: sequential layout, so the field order is the native record's order.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public class TE_TempPress_Output
    {
        public int result;
        public double o_P;
    }

    /// <summary>
    /// Marshalled in place: sequential layout, so the field order is the native record's order.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public class TE_TempRef_Input
    {
        [MarshalAs(UnmanagedType.BStr)]
        public String i_RPath = "";
        public int i_Flags;
        [MarshalAs(UnmanagedType.BStr)]
        public String i_Ref = "";
        public double i_T0;
        public double i_TC;
        public double i_TL;
    }

    /// <summary>
    /// Marshalled in place: sequential layout, so the field order is the native record's order.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public class TE_TempRef_Output
    {
        public int result;
        public double o_T0B;
        public double o_T0D;
        public double o_T0M;
        public double o_TCB;
        public double o_TCD;
        public double o_TCM;
    }
}
