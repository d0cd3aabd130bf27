using System;
using System.Runtime.InteropServices;

namespace BelraNex
{
    /// <summary>
    /// Marshalled in place: sequential layout, so the field order is the native record's order.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public class WBCFG_BubbleTemp_Input
    {
        [MarshalAs(UnmanagedType.BStr)]
        public String i_RPath = "";
        public int i_Flags;
        public int i_Module;
        [MarshalAs(UnmanagedType.BStr)]
        public String i_Ref = "";
        public double i_TC;
    }

    /// <summary>
    /// Marshalled in place: sequential layout, so the field order is the native record's order.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public class WBCFG_BubbleTemp_Output
    {
        public int result;
        public double o_TCB;
    }

    /// <summary>
    /// Marshalled in place: sequential layout, so the field order is the native record's order.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public class WBCFG_DewTemp_Input
    {
        [MarshalAs(UnmanagedType.BStr)]
        public String i_RPath = "";
        public int i_Flags;
        public int i_Module;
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
    public class WBCFG_DewTemp_Output
    {
        public int result;
        public double o_T0D;
    }

    /// <summary>
    /// Marshalled in place: sequential layout, so the field order is the native record's order.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public class WBCFG_Interchange_Input
    {
        [MarshalAs(UnmanagedType.BStr)]
        public String i_RPath = "";
        public int i_Flags;
        public int i_Module;
        [MarshalAs(UnmanagedType.BStr)]
        public String i_Ref = "";
        public double i_T0;
        public double i_TC;
        public double i_TN;
        public double i_T2;
        public double i_TL1;
    }

    /// <summary>
    /// Marshalled in place: sequential layout, so the field order is the native record's order.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public class WBCFG_Interchange_Output
    {
        public int result;
        public double o_TL2;
        public int o_Hint1;
        public int o_Hint2;
        [MarshalAs(UnmanagedType.BStr)]
        public String o_Err = "";
    }
}
