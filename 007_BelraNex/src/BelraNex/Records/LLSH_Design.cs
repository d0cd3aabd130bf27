/*
 * Defines the request and reply for a native LLSH design call, in the same shape as the LH
 * records. The request is a sequential record marshalled in place. The reply is a byte buffer that
 * FromData parses into a count-prefixed list of entries, two hints and an error string.
 */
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
    public class LLSH_Design_Input
    {
        [MarshalAs(UnmanagedType.BStr)]
        public String i_RPath = "";
        [MarshalAs(UnmanagedType.BStr)]
        public String i_NPath = "";
        public int i_Flags;
        public int i_Serie;
        public int i_Method;
        [MarshalAs(UnmanagedType.BStr)]
        public String i_Typ = "";
        public int i_CC;
        [MarshalAs(UnmanagedType.BStr)]
        public String i_Ref = "";
        public double i_Q;
        public double i_T0;
        public double i_TC;
        public double i_TS;
        public double i_TL;
        public int i_TM;
        public double i_TLC;
        public double i_TN;
        public int i_NET;
        public int i_DS;
        public int i_OV;
        /// <summary>
        /// The record ends with i_OP. Unlike the LH request, it has no i_FI, no i_FC fields and no
        /// trailing i_CR float.
        /// </summary>
        public int i_OP;
    }

    /// <summary>
    /// Filled from the byte buffer the native side returns; FromData reads in the order it was written.
    /// </summary>
    [System.Serializable]
    public class LLSH_Design_Output
    {
        public int result;
        public LLSH_Design_OutputData[] o_Data = new LLSH_Design_OutputData[0];
        public int o_Hint1;
        public int o_Hint2;
        public String o_Err = "";

        public void FromData(BinaryReader reader)
        {
            result = reader.ReadInt32();
            o_Data = new LLSH_Design_OutputData[reader.ReadInt32()];
            for (int i = 0; i < o_Data.Length; ++i)
            {
                o_Data[i] = new LLSH_Design_OutputData();
                o_Data[i].FromData(reader);
            }
            o_Hint1 = reader.ReadInt32();
            // Only two hints are read before o_Err, one fewer than the LH reply, so the two
            // parsers cannot be swapped.
            o_Hint2 = reader.ReadInt32();
            o_Err = reader.ReadString();
        }
    }

    [System.Serializable]
    public class LLSH_Design_OutputData
    {
        public String o_Typ = "";
        public int o_Op;
        public int o_Net;
        public int o_DS;
        public int o_OV;
        public String o_MC = "";
        public String o_VR = "";
        public double o_Q;
        public double o_QU;
        public double o_P;
        public double o_I;
        public double o_MH;
        public double o_ML;
        public double o_TC;
        public double o_DT;
        public double o_DTU;

        /// <summary>
        /// Each entry is three length-prefixed strings, four ints and nine doubles, so the fixed
        /// part is 16 + 72 = 88 bytes. After o_QU the field set differs from LH_Design_OutputData.
        /// </summary>
        public void FromData(BinaryReader reader)
        {
            o_Typ = reader.ReadString();
            o_Op = reader.ReadInt32();
            o_Net = reader.ReadInt32();
            o_DS = reader.ReadInt32();
            o_OV = reader.ReadInt32();
            o_MC = reader.ReadString();
            o_VR = reader.ReadString();
            o_Q = reader.ReadDouble();
            o_QU = reader.ReadDouble();
            o_P = reader.ReadDouble();
            o_I = reader.ReadDouble();
            o_MH = reader.ReadDouble();
            o_ML = reader.ReadDouble();
            o_TC = reader.ReadDouble();
            o_DT = reader.ReadDouble();
            o_DTU = reader.ReadDouble();
        }
    }
}
