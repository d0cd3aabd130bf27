/*
 * Moves two request and reply pairs between these objects and native code. The coefficient request
 * is written by ToData as a flat run of values with fixed four-slot arrays. Its reply is rebuilt
 * by FromData from a header, a count-prefixed list of doubles, three count-prefixed lists and four
 * row-and-column-prefixed grids of one fixed-size record, then a closing error string. The
 * constants request is a three-int record marshalled by layout, and its reply is three
 * count-prefixed lists of doubles. Neither stream carries a header, so field order and types must
 * match exactly.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace BelraNex
{
    /// <summary>
    /// Sent as a byte buffer written by ToData; the write order is the order the native side reads.
    /// </summary>
    [System.Serializable]
    public class WBSEER_SEERCoefficient_Input
    {
        /// <summary>
        /// ToData sends a null here, in i_NPath, in i_Ref or in any string array entry as an empty
        /// string, because BinaryWriter rejects null.
        /// </summary>
        public String i_RPath = "";
        public String i_NPath = "";
        public int i_Flags;
        public int i_Modul;
        public int i_CC;
        public String i_Ref = "";
        public int i_Serie;
        public int i_M;
        public int i_CH;
        /// <summary>
        /// Every four-slot array must keep at least four entries. ToData writes indexes 0 to 3
        /// only, so a shorter array throws and entries past the fourth are dropped. An array copied
        /// in from WBSEER_SEERConstants_Output, whose length the stream decides, obeys the same
        /// rule.
        /// </summary>
        public double[] i_WFAry = new double[4];
        public double[] i_T0Ary = new double[4];
        public double[] i_TIAry = new double[4];
        /// <summary>
        /// i_NC1 is written just before i_TypAry1, and i_NC2 before i_TypAry2, but all four strings
        /// of each array are sent whatever these counts hold.
        /// </summary>
        public int i_NC1;
        public String[] i_TypAry1 = new String[] { "", "", "", "" };
        public int i_NC2;
        public String[] i_TypAry2 = new String[] { "", "", "", "" };
        public int i_Alt;
        public double i_DT;
        public double i_TS;
        public int i_TM;
        public double[] i_TLAry = new double[4];
        public double i_TLC;
        public int i_TME;
        public double i_TLCE;
        public int i_TOC;
        public double i_TOL;
        public double i_TN;
        public double i_PDE;
        public double i_PDC;
        public int i_Freq;
        public int i_OV;
        public int i_FCF;
        public int i_FCV;
        public int i_FCOF;
        public int i_FCMV;
        public int i_OP;
        public float i_SP;

        /// <summary>
        /// Only values are written, with no counts or lengths for the arrays. With all eleven
        /// strings empty at one length byte each, the buffer is 11 bytes, plus 19 ints × 4, plus 24
        /// doubles × 8, plus the 4-byte i_SP: 283 bytes.
        /// </summary>
        public void ToData(BinaryWriter writer)
        {
            writer.Write(i_RPath ?? "");
            writer.Write(i_NPath ?? "");
            writer.Write(i_Flags);
            writer.Write(i_Modul);
            writer.Write(i_CC);
            writer.Write(i_Ref ?? "");
            writer.Write(i_Serie);
            writer.Write(i_M);
            writer.Write(i_CH);
            for (int i = 0; i < 4; ++i)
            {
                writer.Write(i_WFAry[i]);
            }
            for (int i = 0; i < 4; ++i)
            {
                writer.Write(i_T0Ary[i]);
            }
            for (int i = 0; i < 4; ++i)
            {
                writer.Write(i_TIAry[i]);
            }
            writer.Write(i_NC1);
            for (int i = 0; i < 4; ++i)
            {
                writer.Write(i_TypAry1[i] ?? "");
            }
            writer.Write(i_NC2);
            for (int i = 0; i < 4; ++i)
            {
                writer.Write(i_TypAry2[i] ?? "");
            }
            writer.Write(i_Alt);
            writer.Write(i_DT);
            writer.Write(i_TS);
            writer.Write(i_TM);
            for (int i = 0; i < 4; ++i)
            {
                writer.Write(i_TLAry[i]);
            }
            writer.Write(i_TLC);
            writer.Write(i_TME);
            writer.Write(i_TLCE);
            writer.Write(i_TOC);
            writer.Write(i_TOL);
            writer.Write(i_TN);
            writer.Write(i_PDE);
            writer.Write(i_PDC);
            writer.Write(i_Freq);
            writer.Write(i_OV);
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
    public class WBSEER_SEERCoefficient_Output
    {
        public int result;
        public double o_SEER;
        public int o_Hint1;
        public int o_Hint2;
        /// <summary>
        /// One-dimensional arrays start as [0] and grids as [0, 0], so an unfilled reply yields
        /// zero-length arrays rather than null.
        /// </summary>
        public double[] o_RTAry = new double[0];
        public WBSEER_SEERCoefficient_Output_Data[] o_MeanAryC = new WBSEER_SEERCoefficient_Output_Data[0];
        public WBSEER_SEERCoefficient_Output_Data[] o_MeanAryC1 = new WBSEER_SEERCoefficient_Output_Data[0];
        public WBSEER_SEERCoefficient_Output_Data[] o_MeanAryC2 = new WBSEER_SEERCoefficient_Output_Data[0];
        public WBSEER_SEERCoefficient_Output_Data[,] o_MeanAry1 = new WBSEER_SEERCoefficient_Output_Data[0, 0];
        public WBSEER_SEERCoefficient_Output_Data[,] o_MeanAry2 = new WBSEER_SEERCoefficient_Output_Data[0, 0];
        public WBSEER_SEERCoefficient_Output_Data[,] o_OpAry1 = new WBSEER_SEERCoefficient_Output_Data[0, 0];
        public WBSEER_SEERCoefficient_Output_Data[,] o_OpAry2 = new WBSEER_SEERCoefficient_Output_Data[0, 0];
        public String o_Err = "";

        /// <summary>
        /// Reads a 20-byte header (an int, a double and two ints), then each list as an Int32 count
        /// and that many entries. A count of zero leaves an empty array and goes on; a negative one
        /// throws. Running short of bytes throws EndOfStreamException after earlier fields have
        /// already been replaced.
        /// </summary>
        public void FromData(BinaryReader reader)
        {
            result = reader.ReadInt32();
            o_SEER = reader.ReadDouble();
            o_Hint1 = reader.ReadInt32();
            o_Hint2 = reader.ReadInt32();
            o_RTAry = new double[reader.ReadInt32()];
            for (int i = 0; i < o_RTAry.Length; ++i)
            {
                o_RTAry[i] = reader.ReadDouble();
            }
            o_MeanAryC = new WBSEER_SEERCoefficient_Output_Data[reader.ReadInt32()];
            for (int i = 0; i < o_MeanAryC.Length; ++i)
            {
                o_MeanAryC[i] = new WBSEER_SEERCoefficient_Output_Data();
                o_MeanAryC[i].FromData(reader);
            }
            o_MeanAryC1 = new WBSEER_SEERCoefficient_Output_Data[reader.ReadInt32()];
            for (int i = 0; i < o_MeanAryC1.Length; ++i)
            {
                o_MeanAryC1[i] = new WBSEER_SEERCoefficient_Output_Data();
                o_MeanAryC1[i].FromData(reader);
            }
            o_MeanAryC2 = new WBSEER_SEERCoefficient_Output_Data[reader.ReadInt32()];
            for (int i = 0; i < o_MeanAryC2.Length; ++i)
            {
                o_MeanAryC2[i] = new WBSEER_SEERCoefficient_Output_Data();
                o_MeanAryC2[i].FromData(reader);
            }
            // Each grid is sent as rows then columns, both Int32, followed by rows × columns
            // records with the column index varying fastest, so [i, j] receives the entry at
            // position i × cols + j. A 3 by 4 grid takes 8 + 12 × 152 = 1832 bytes. If either size
            // is zero, no records are read, but both sizes still are.
            int o_MeanAry1Rows = reader.ReadInt32();
            int o_MeanAry1Cols = reader.ReadInt32();
            o_MeanAry1 = new WBSEER_SEERCoefficient_Output_Data[o_MeanAry1Rows, o_MeanAry1Cols];
            for (int i = 0; i < o_MeanAry1Rows; ++i)
            {
                for (int j = 0; j < o_MeanAry1Cols; ++j)
                {
                    o_MeanAry1[i, j] = new WBSEER_SEERCoefficient_Output_Data();
                    o_MeanAry1[i, j].FromData(reader);
                }
            }
            int o_MeanAry2Rows = reader.ReadInt32();
            int o_MeanAry2Cols = reader.ReadInt32();
            o_MeanAry2 = new WBSEER_SEERCoefficient_Output_Data[o_MeanAry2Rows, o_MeanAry2Cols];
            for (int i = 0; i < o_MeanAry2Rows; ++i)
            {
                for (int j = 0; j < o_MeanAry2Cols; ++j)
                {
                    o_MeanAry2[i, j] = new WBSEER_SEERCoefficient_Output_Data();
                    o_MeanAry2[i, j].FromData(reader);
                }
            }
            int o_OpAry1Rows = reader.ReadInt32();
            int o_OpAry1Cols = reader.ReadInt32();
            o_OpAry1 = new WBSEER_SEERCoefficient_Output_Data[o_OpAry1Rows, o_OpAry1Cols];
            for (int i = 0; i < o_OpAry1Rows; ++i)
            {
                for (int j = 0; j < o_OpAry1Cols; ++j)
                {
                    o_OpAry1[i, j] = new WBSEER_SEERCoefficient_Output_Data();
                    o_OpAry1[i, j].FromData(reader);
                }
            }
            int o_OpAry2Rows = reader.ReadInt32();
            int o_OpAry2Cols = reader.ReadInt32();
            o_OpAry2 = new WBSEER_SEERCoefficient_Output_Data[o_OpAry2Rows, o_OpAry2Cols];
            for (int i = 0; i < o_OpAry2Rows; ++i)
            {
                for (int j = 0; j < o_OpAry2Cols; ++j)
                {
                    o_OpAry2[i, j] = new WBSEER_SEERCoefficient_Output_Data();
                    o_OpAry2[i, j].FromData(reader);
                }
            }
            // o_Err is read only after all four grids, so a wrong size in any earlier list or grid
            // makes this read start at the wrong offset.
            o_Err = reader.ReadString();
        }
    }

    /// <summary>
    /// Fixed record of 19 doubles, 152 bytes, shared by the three lists and four grids of the
    /// coefficient reply. With no string or count inside, every entry is the same size.
    /// </summary>
    [System.Serializable]
    public class WBSEER_SEERCoefficient_Output_Data
    {
        public double O_T0;
        public double O_TC;
        public double O_CR;
        public double O_Q0;
        public double O_QU;
        public double O_QC;
        public double O_QH;
        public double O_QS;
        public double O_QA;
        public double O_P;
        public double O_I;
        public double O_COS;
        public double O_E;
        public double O_M;
        public double O_ME;
        public double O_TE;
        public double O_TH;
        public double O_TLS;
        public double O_VOL;

        public void FromData(BinaryReader reader)
        {
            O_T0 = reader.ReadDouble();
            O_TC = reader.ReadDouble();
            O_CR = reader.ReadDouble();
            O_Q0 = reader.ReadDouble();
            O_QU = reader.ReadDouble();
            O_QC = reader.ReadDouble();
            O_QH = reader.ReadDouble();
            O_QS = reader.ReadDouble();
            O_QA = reader.ReadDouble();
            O_P = reader.ReadDouble();
            O_I = reader.ReadDouble();
            O_COS = reader.ReadDouble();
            O_E = reader.ReadDouble();
            O_M = reader.ReadDouble();
            O_ME = reader.ReadDouble();
            O_TE = reader.ReadDouble();
            O_TH = reader.ReadDouble();
            O_TLS = reader.ReadDouble();
            O_VOL = reader.ReadDouble();
        }
    }

    /// <summary>
    /// Marshalled in place: sequential layout, so the field order is the native record's order.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public class WBSEER_SEERConstants_Input
    {
        /// <summary>
        /// Three 4-byte ints with sequential layout give a 12-byte record. Reordering them changes
        /// which value the native side reads in each slot.
        /// </summary>
        public int i_Flags;
        public int i_M;
        public int i_CH;
    }

    /// <summary>
    /// Filled from the byte buffer the native side returns; FromData reads in the order it was written.
    /// </summary>
    [System.Serializable]
    public class WBSEER_SEERConstants_Output
    {
        public int result;
        public double[] o_WFAry = new double[0];
        public double[] o_T0Ary = new double[0];
        public double[] o_TIAry = new double[0];

        /// <summary>
        /// Reads the result, then three count-prefixed lists of doubles. Each list is 4 + 8 × count
        /// bytes, so a count of 4 takes 36 bytes. The counts come from the stream, so these arrays
        /// can have any length, unlike the four-slot arrays of the coefficient request.
        /// </summary>
        public void FromData(BinaryReader reader)
        {
            result = reader.ReadInt32();
            o_WFAry = new double[reader.ReadInt32()];
            for (int i = 0; i < o_WFAry.Length; ++i)
            {
                o_WFAry[i] = reader.ReadDouble();
            }
            o_T0Ary = new double[reader.ReadInt32()];
            for (int i = 0; i < o_T0Ary.Length; ++i)
            {
                o_T0Ary[i] = reader.ReadDouble();
            }
            o_TIAry = new double[reader.ReadInt32()];
            for (int i = 0; i < o_TIAry.Length; ++i)
            {
                o_TIAry[i] = reader.ReadDouble();
            }
        }
    }
}
