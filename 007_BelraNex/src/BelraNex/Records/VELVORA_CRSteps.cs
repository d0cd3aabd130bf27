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
    public class VELVORA_CRSteps_Input
    {
        public int i_Flags;
        public int i_Serie;
        [MarshalAs(UnmanagedType.BStr)]
        public String i_Typ = "";
        public int i_CC;
        public int i_Net;
        public int i_OP;
    }

    /// <summary>
    /// Filled from the byte buffer the native side returns; FromData reads in the order it was written.
    /// </summary>
    [System.Serializable]
    public class VELVORA_CRSteps_Output
    {
        public int result;
        public int[] o_CRSteps = new int[0];

        public void FromData(BinaryReader reader)
        {
            result = reader.ReadInt32();
            o_CRSteps = new int[reader.ReadInt32()];
            for (int i = 0; i < o_CRSteps.Length; ++i)
            {
                o_CRSteps[i] = reader.ReadInt32();
            }
        }
    }
}
