/*
 * Carries one request to native code and one reply back in two different ways. The input object is
 * marshalled directly by its sequential field layout, with each string passed as a BSTR. The
 * output is rebuilt by FromData from a byte stream holding a fixed header and four count-prefixed
 * lists of doubles.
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
    public class WBPOLY_PolyCalc_Input
    {
        /// <summary>
        /// MarshalAs applies to one field only, so each string field carries its own attribute, and
        /// any new string field needs one too to be passed as a BSTR.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public String i_RPath = "";
        [MarshalAs(UnmanagedType.BStr)]
        public String i_NPath = "";
        public int i_Flags;
        public int i_Method;
        public int i_Modul;
        public int i_Serie;
        public int i_Set;
        [MarshalAs(UnmanagedType.BStr)]
        public String i_Typ = "";
        public int i_CC;
        [MarshalAs(UnmanagedType.BStr)]
        public String i_Ref = "";
        public double i_TS;
        public double i_TL;
        public double i_TLC;
        public int i_TM;
        public double i_TN;
        public int i_NET;
        public int i_DS;
        public int i_OV;
        public int i_FI;
        public int i_FCV;
        public int i_FCOF;
        public int i_FCMV;
        public int i_OP;
        public float i_CR;
        public int i_FCF;
        public float i_MS;
    }

    /// <summary>
    /// Filled from the byte buffer the native side returns; FromData reads in the order it was written.
    /// </summary>
    [System.Serializable]
    public class WBPOLY_PolyCalc_Output
    {
        public int result;
        public int o_Spec;
        public double o_T0min;
        public double o_T0max;
        public double o_TCmin;
        public double o_TCmax;
        public double[] o_Coef1 = new double[0];
        public double[] o_Coef2 = new double[0];
        public double[] o_Coef3 = new double[0];
        public double[] o_Coef4 = new double[0];

        /// <summary>
        /// The header is 2 ints and 4 doubles, 40 bytes. Each coefficient list is then an Int32
        /// count plus 8 bytes per entry, so 3 coefficients take 28 bytes. A zero count leaves an
        /// empty array, and the next count follows at once.
        /// </summary>
        public void FromData(BinaryReader reader)
        {
            result = reader.ReadInt32();
            o_Spec = reader.ReadInt32();
            o_T0min = reader.ReadDouble();
            o_T0max = reader.ReadDouble();
            o_TCmin = reader.ReadDouble();
            o_TCmax = reader.ReadDouble();
            o_Coef1 = new double[reader.ReadInt32()];
            for (int i = 0; i < o_Coef1.Length; ++i)
            {
                o_Coef1[i] = reader.ReadDouble();
            }
            o_Coef2 = new double[reader.ReadInt32()];
            for (int i = 0; i < o_Coef2.Length; ++i)
            {
                o_Coef2[i] = reader.ReadDouble();
            }
            o_Coef3 = new double[reader.ReadInt32()];
            for (int i = 0; i < o_Coef3.Length; ++i)
            {
                o_Coef3[i] = reader.ReadDouble();
            }
            o_Coef4 = new double[reader.ReadInt32()];
            for (int i = 0; i < o_Coef4.Length; ++i)
            {
                o_Coef4[i] = reader.ReadDouble();
            }
        }
    }
}
