using System;
using System.IO;
using System.Runtime.InteropServices;

namespace BelraNex
{
    /// <summary>
    /// Marshalled in place: sequential layout, so the field order is the native record's order.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public class LWV_Design_Input
    {
        [MarshalAs(UnmanagedType.BStr)]
        public String i_RPath = "";
        public int i_Flags;
        [MarshalAs(UnmanagedType.BStr)]
        public String i_Ref = "";
        [MarshalAs(UnmanagedType.BStr)]
        public String i_Typ = "";
        public double i_QC;
        public double i_TC;
        public double i_TWE;
        public double i_TWA;
        public double i_Fouling;
        public int i_Pass;
    }

    /// <summary>
    /// Filled from the byte buffer the native side returns; FromData reads in the order it was written.
    /// </summary>
    [System.Serializable]
    public class LWV_Design_Output
    {
        public int result;
        public LWV_Design_OutputData[] o_Data = new LWV_Design_OutputData[0];
        public String o_Err = "";

        public void FromData(BinaryReader reader)
        {
            result = reader.ReadInt32();
            o_Data = new LWV_Design_OutputData[reader.ReadInt32()];
            for (int i = 0; i < o_Data.Length; ++i)
            {
                o_Data[i] = new LWV_Design_OutputData();
                o_Data[i].FromData(reader);
            }
            o_Err = reader.ReadString();
        }
    }

    [System.Serializable]
    public class LWV_Design_OutputData
    {
        public String o_Typ = "";
        public int o_Pass;
        public double o_QC;
        public double o_TC;
        public double o_TWA;
        public double o_VI;
        public double o_WI;
        public double o_DP;

        public void FromData(BinaryReader reader)
        {
            o_Typ = reader.ReadString();
            o_Pass = reader.ReadInt32();
            o_QC = reader.ReadDouble();
            o_TC = reader.ReadDouble();
            o_TWA = reader.ReadDouble();
            o_VI = reader.ReadDouble();
            o_WI = reader.ReadDouble();
            o_DP = reader.ReadDouble();
        }
    }

    /// <summary>
    /// Marshalled in place: sequential layout, so the field order is the native record's order.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public class LWV_CapacityCheck_Input
    {
        [MarshalAs(UnmanagedType.BStr)]
        public String i_RPath = "";
        public int i_Flags;
        [MarshalAs(UnmanagedType.BStr)]
        public String i_Ref = "";
        [MarshalAs(UnmanagedType.BStr)]
        public String i_Typ = "";
        public double i_TC;
        public double i_TWE;
        public double i_TWA;
    }

    /// <summary>
    /// Marshalled in place: sequential layout, so the field order is the native record's order.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public class LWV_CapacityCheck_Output
    {
        public int result;
        public double o_QWmax;
    }

    /// <summary>
    /// Marshalled in place: sequential layout, so the field order is the native record's order.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public class LWV_VolflowCheck_Input
    {
        public int i_Flags;
        [MarshalAs(UnmanagedType.BStr)]
        public String i_Typ = "";
        public double i_QC;
        public double i_TWE;
        public double i_TWA;
    }

    /// <summary>
    /// Marshalled in place: sequential layout, so the field order is the native record's order.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public class LWV_VolflowCheck_Output
    {
        public int result;
        public double o_Vmax;
        public double o_Volmin;
        public double o_Volmax;
    }
}
