/*
 * Converts one input record and one output record to and from a binary stream in a fixed field
 * order. ToData on the input writes scalars and three ten-slot arrays with BinaryWriter. FromData
 * on the output reads, in order: scalars, a count-prefixed list of strings, a count-prefixed list
 * of entry records (each filled by its own FromData), and closing hint and error fields. No
 * header, size or version is written, so both sides must agree on every field's type and position.
 */
using System;
using System.IO;

namespace BelraNex
{
    /// <summary>
    /// Sent as a byte buffer written by ToData; the write order is the order the native side reads.
    /// </summary>
    [System.Serializable]
    public class WBCFG_Package_Input
    {
        /// <summary>
        /// Strings go out length-prefixed by BinaryWriter. ToData sends a null here, or in i_NPath
        /// and i_Ref, as an empty string, because BinaryWriter rejects null.
        /// </summary>
        public String i_RPath = "";
        public String i_NPath = "";
        public int i_Flags;
        public int i_Mode;
        public int i_Method;
        public int i_Modul;
        public int i_Serie;
        public int i_CC;
        /// <summary>
        /// ToData writes all ten slots of each of the next three arrays whatever value i_NC holds,
        /// so unused slots travel with their defaults.
        /// </summary>
        public int i_NC;
        /// <summary>
        /// Must keep at least ten entries. ToData indexes 0 to 9, so a shorter array throws and any
        /// entry past the tenth is ignored. A null entry is sent as an empty string.
        /// </summary>
        public String[] i_TTyp = new String[] { "", "", "", "", "", "", "", "", "", "" };
        /// <summary>
        /// Each entry is a 4-byte float and each i_BCR entry a single byte, so the two arrays take
        /// 40 and 10 bytes. Like i_TTyp, both need ten entries.
        /// </summary>
        public float[] i_Part = new float[10];
        public bool[] i_BCR = new bool[10];
        public String i_Ref = "";
        public double i_Q;
        public int i_Alt;
        public double i_T0;
        public double i_TC;
        public double i_TS;
        public double i_TL;
        public int i_TM;
        public double i_TLC;
        public int i_TOC;
        public double i_TOL;
        public double i_TN;
        public double i_PDE;
        public double i_PDC;
        public int i_Mot;
        public int i_Freq;
        public int i_OV;
        public int i_FI;
        public int i_FCF;
        public int i_FCV;
        public int i_FCOF;
        public int i_FCMV;
        public int i_OP;
        public float i_SP;

        /// <summary>
        /// Only values are written, with no counts or lengths for the arrays. With all thirteen
        /// strings empty, each costs one length byte. The buffer is then 13 string bytes, 28 for
        /// the seven leading ints, 40 for i_Part, 10 for i_BCR and 132 for the tail from i_Q to
        /// i_SP: 223 bytes in all.
        /// </summary>
        public void ToData(BinaryWriter writer)
        {
            writer.Write(i_RPath ?? "");
            writer.Write(i_NPath ?? "");
            writer.Write(i_Flags);
            writer.Write(i_Mode);
            writer.Write(i_Method);
            writer.Write(i_Modul);
            writer.Write(i_Serie);
            writer.Write(i_CC);
            writer.Write(i_NC);
            for (int i = 0; i < 10; ++i)
            {
                writer.Write(i_TTyp[i] ?? "");
            }
            for (int i = 0; i < 10; ++i)
            {
                writer.Write(i_Part[i]);
            }
            for (int i = 0; i < 10; ++i)
            {
                writer.Write(i_BCR[i]);
            }
            writer.Write(i_Ref ?? "");
            writer.Write(i_Q);
            writer.Write(i_Alt);
            writer.Write(i_T0);
            writer.Write(i_TC);
            writer.Write(i_TS);
            writer.Write(i_TL);
            writer.Write(i_TM);
            writer.Write(i_TLC);
            writer.Write(i_TOC);
            writer.Write(i_TOL);
            writer.Write(i_TN);
            writer.Write(i_PDE);
            writer.Write(i_PDC);
            writer.Write(i_Mot);
            writer.Write(i_Freq);
            writer.Write(i_OV);
            writer.Write(i_FI);
            writer.Write(i_FCF);
            writer.Write(i_FCV);
            writer.Write(i_FCOF);
            writer.Write(i_FCMV);
            writer.Write(i_OP);
            writer.Write(i_SP);
        }
    }

    /// <summary>
    /// Filled from the byte buffer the native side returns; FromData reads in the order it was written.
    /// </summary>
    [System.Serializable]
    public class WBCFG_Package_Output
    {
        public int result;
        public int o_OP1;
        public double o_Q0C;
        public double o_QC;
        public double o_QCR;
        public double o_QCC;
        public double o_QHC;
        public double o_QSC;
        public double o_PC;
        public double o_EC;
        public double o_IC;
        public double o_WCC;
        public double o_MC;
        public double o_MEC;
        public double o_QAC;
        public double o_TEC;
        public double o_THC;
        public double o_VOLC;
        public double o_TOLC;
        public double o_THCC;
        /// <summary>
        /// These start as empty arrays, so an output never filled by FromData gives zero-length
        /// lists instead of null.
        /// </summary>
        public String[] o_TTyp = new String[0];
        public WBCFG_Package_Output_Data[] o_TData = new WBCFG_Package_Output_Data[0];
        public int o_Hint1;
        public int o_Hint2;
        public String o_Err = "";

        /// <summary>
        /// Reads 2 ints and 18 doubles, 152 bytes, before the first count. Each list is an Int32
        /// count followed by that many entries. A count of zero leaves an empty array and moves
        /// straight on; a negative count throws. Running out of bytes throws EndOfStreamException,
        /// and the fields read before that point have already been overwritten.
        /// </summary>
        public void FromData(BinaryReader reader)
        {
            result = reader.ReadInt32();
            o_OP1 = reader.ReadInt32();
            o_Q0C = reader.ReadDouble();
            o_QC = reader.ReadDouble();
            o_QCR = reader.ReadDouble();
            o_QCC = reader.ReadDouble();
            o_QHC = reader.ReadDouble();
            o_QSC = reader.ReadDouble();
            o_PC = reader.ReadDouble();
            o_EC = reader.ReadDouble();
            o_IC = reader.ReadDouble();
            o_WCC = reader.ReadDouble();
            o_MC = reader.ReadDouble();
            o_MEC = reader.ReadDouble();
            o_QAC = reader.ReadDouble();
            o_TEC = reader.ReadDouble();
            o_THC = reader.ReadDouble();
            o_VOLC = reader.ReadDouble();
            o_TOLC = reader.ReadDouble();
            o_THCC = reader.ReadDouble();
            o_TTyp = new String[reader.ReadInt32()];
            for (int i = 0; i < o_TTyp.Length; ++i)
            {
                o_TTyp[i] = reader.ReadString();
            }
            // Entries are not self-delimited. Each nested FromData must consume exactly its own
            // fields, or every later entry and the closing hints and error are read from the wrong
            // offset.
            o_TData = new WBCFG_Package_Output_Data[reader.ReadInt32()];
            for (int i = 0; i < o_TData.Length; ++i)
            {
                o_TData[i] = new WBCFG_Package_Output_Data();
                o_TData[i].FromData(reader);
            }
            o_Hint1 = reader.ReadInt32();
            o_Hint2 = reader.ReadInt32();
            o_Err = reader.ReadString();
        }
    }

    /// <summary>
    /// One entry of o_TData, read in place from the same stream. It holds 6 ints, 28 doubles, a
    /// length-prefixed string, 2 ints, a double and 2 ints: 272 bytes plus the string, so entries
    /// differ in size by the length of o_MCode.
    /// </summary>
    [System.Serializable]
    public class WBCFG_Package_Output_Data
    {
        public int o_No;
        public int o_OPS;
        public int o_CR;
        public int o_FCF;
        public int o_FCFmin;
        public int o_FCFmax;
        public double o_VG;
        public double o_Part;
        public double o_Q0;
        public double o_Q;
        public double o_Qmin;
        public double o_Qmax;
        public double o_QN;
        public double o_QCS;
        public double o_QHS;
        public double o_QS;
        public double o_P;
        public double o_I;
        public double o_COS;
        public double o_E;
        public double o_ENS;
        public double o_Mot;
        public double o_M;
        public double o_MES;
        public double o_TES;
        public double o_PES;
        public double o_TL;
        public double o_THS;
        public double o_QA;
        public double o_VOL;
        public double o_TOL;
        public double o_THCS;
        public double o_TJS;
        public double o_PJS;
        public String o_MCode = "";
        public int o_Net;
        public int o_DS;
        public double o_WC;
        public int o_Hint1;
        public int o_Hint2;

        public void FromData(BinaryReader reader)
        {
            o_No = reader.ReadInt32();
            o_OPS = reader.ReadInt32();
            o_CR = reader.ReadInt32();
            o_FCF = reader.ReadInt32();
            o_FCFmin = reader.ReadInt32();
            o_FCFmax = reader.ReadInt32();
            o_VG = reader.ReadDouble();
            o_Part = reader.ReadDouble();
            o_Q0 = reader.ReadDouble();
            o_Q = reader.ReadDouble();
            o_Qmin = reader.ReadDouble();
            o_Qmax = reader.ReadDouble();
            o_QN = reader.ReadDouble();
            o_QCS = reader.ReadDouble();
            o_QHS = reader.ReadDouble();
            o_QS = reader.ReadDouble();
            o_P = reader.ReadDouble();
            o_I = reader.ReadDouble();
            o_COS = reader.ReadDouble();
            o_E = reader.ReadDouble();
            o_ENS = reader.ReadDouble();
            o_Mot = reader.ReadDouble();
            o_M = reader.ReadDouble();
            o_MES = reader.ReadDouble();
            o_TES = reader.ReadDouble();
            o_PES = reader.ReadDouble();
            o_TL = reader.ReadDouble();
            o_THS = reader.ReadDouble();
            o_QA = reader.ReadDouble();
            o_VOL = reader.ReadDouble();
            o_TOL = reader.ReadDouble();
            o_THCS = reader.ReadDouble();
            o_TJS = reader.ReadDouble();
            o_PJS = reader.ReadDouble();
            o_MCode = reader.ReadString();
            o_Net = reader.ReadInt32();
            o_DS = reader.ReadInt32();
            o_WC = reader.ReadDouble();
            o_Hint1 = reader.ReadInt32();
            o_Hint2 = reader.ReadInt32();
        }
    }
}
