using System;
using System.IO;

namespace BelraNex
{
    /// <summary>
    /// Sent as a byte buffer written by ToData; the write order is the order the native side reads.
    /// </summary>
    [System.Serializable]
    public class CO2CALC_GustavLorentzen_Input
    {
        public String i_RPath = "";
        public int i_Flags;
        public double i_T0;
        public double i_TGC;
        public double i_PHP;
        public double i_Q;

        public void ToData(BinaryWriter writer)
        {
            writer.Write(i_RPath ?? "");
            writer.Write(i_Flags);
            writer.Write(i_T0);
            writer.Write(i_TGC);
            writer.Write(i_PHP);
            writer.Write(i_Q);
        }
    }

    /// <summary>
    /// Filled from the byte buffer the native side returns; FromData reads in the order it was written.
    /// </summary>
    [System.Serializable]
    public class CO2CALC_GustavLorentzen_Output
    {
        public int result;
        public double o_PHPopt;
        public double o_COP;
        public double o_P;
        public double o_M;
        public String o_Err = "";

        public void FromData(BinaryReader reader)
        {
            result = reader.ReadInt32();
            o_PHPopt = reader.ReadDouble();
            o_COP = reader.ReadDouble();
            o_P = reader.ReadDouble();
            o_M = reader.ReadDouble();
            o_Err = reader.ReadString();
        }
    }
}
