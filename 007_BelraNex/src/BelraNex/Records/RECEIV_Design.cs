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
    public class RECEIV_Design_Input
    {
        [MarshalAs(UnmanagedType.BStr)]
        public String i_RPath = "";
        public int i_Flags;
        [MarshalAs(UnmanagedType.BStr)]
        public String i_Ref = "";
        public double i_Q;
        public double i_T0;
        public double i_TC;
        public double i_TL;
        public double i_Fill;
    }

    /// <summary>
    /// Filled from the byte buffer the native side returns; FromData reads in the order it was written.
    /// </summary>
    [System.Serializable]
    public class RECEIV_Design_Output
    {
        public int result;
        public RECEIV_Design_OutputData[] o_Data = new RECEIV_Design_OutputData[0];
        public String o_Err = "";

        public void FromData(BinaryReader reader)
        {
            result = reader.ReadInt32();
            o_Data = new RECEIV_Design_OutputData[reader.ReadInt32()];
            for (int i = 0; i < o_Data.Length; ++i)
            {
                o_Data[i] = new RECEIV_Design_OutputData();
                o_Data[i].FromData(reader);
            }
            o_Err = reader.ReadString();
        }
    }

    [System.Serializable]
    public class RECEIV_Design_OutputData
    {
        public String o_Typ = "";
        public double o_Vol;
        public double o_Charge;
        public double o_Fill;

        public void FromData(BinaryReader reader)
        {
            o_Typ = reader.ReadString();
            o_Vol = reader.ReadDouble();
            o_Charge = reader.ReadDouble();
            o_Fill = reader.ReadDouble();
        }
    }
}
