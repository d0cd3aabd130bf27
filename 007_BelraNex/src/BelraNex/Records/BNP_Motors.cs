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
    public class BNP_Motors_Input
    {
        [MarshalAs(UnmanagedType.BStr)]
        public String i_NPath = "";
        [MarshalAs(UnmanagedType.BStr)]
        public String i_Typ = "";
        public int i_CC;
        public int i_Freq;
    }

    /// <summary>
    /// Filled from the byte buffer the native side returns; FromData reads in the order it was written.
    /// </summary>
    [System.Serializable]
    public class BNP_Motors_Output
    {
        public int result;
        public int o_Std;
        public BNP_Motors_OutputData[] o_Data = new BNP_Motors_OutputData[0];

        public void FromData(BinaryReader reader)
        {
            result = reader.ReadInt32();
            o_Std = reader.ReadInt32();
            o_Data = new BNP_Motors_OutputData[reader.ReadInt32()];
            for (int i = 0; i < o_Data.Length; ++i)
            {
                o_Data[i] = new BNP_Motors_OutputData();
                o_Data[i].FromData(reader);
            }
        }
    }

    [System.Serializable]
    public class BNP_Motors_OutputData
    {
        public int Number;
        public int Design;
        public int OpVolt;
        public String Motorcode = "";

        public void FromData(BinaryReader reader)
        {
            Number = reader.ReadInt32();
            Design = reader.ReadInt32();
            OpVolt = reader.ReadInt32();
            Motorcode = reader.ReadString();
        }
    }
}
