/*
 * Defines the records exchanged with a native CO2 booster design calculation through byte buffers
 * rather than in-place marshalling. The input writes itself with ToData: the top-level record
 * writes its scalars and then exactly three stage records, so both sides depend on the field order
 * and on the fixed stage count. The output reads itself with FromData in nested reader order:
 * per-circuit data, each holding compressor rows and state points, and then one ejector block with
 * its own rows and state points. Every variable-length array is preceded by an Int32 count.
 * CreateDrawableData turns any state-point array into a grid for plotting.
 */
using System;
using System.IO;

namespace BelraNex
{
    /// <summary>
    /// Sent as a byte buffer written by ToData; the write order is the order the native side reads.
    /// </summary>
    [System.Serializable]
    public class CO2CALC_CO2BoosterDesign_Input
    {
        public String i_RPath = "";
        public String i_NPath = "";
        public int i_Flags;
        public int i_CC;
        public int i_Mode;
        public double i_PHP;
        public double i_PMP;
        public double i_TGC;
        public double i_TA;
        /// <summary>
        /// Starts with three default stages because ToData writes exactly three. Replacing it with
        /// a shorter array, or one holding null, makes ToData throw partway, after the earlier
        /// fields are already in the writer.
        /// </summary>
        public CO2CALC_CO2BoosterDesign_Input_Stage[] i_Stage = new CO2CALC_CO2BoosterDesign_Input_Stage[] { new CO2CALC_CO2BoosterDesign_Input_Stage(), new CO2CALC_CO2BoosterDesign_Input_Stage(), new CO2CALC_CO2BoosterDesign_Input_Stage() };

        public void ToData(BinaryWriter writer)
        {
            // BinaryWriter writes a string with a 7-bit-encoded length prefix and throws on null,
            // so each string field is coalesced to empty. A null path therefore arrives as a
            // zero-length string, not as a missing value.
            writer.Write(i_RPath ?? "");
            writer.Write(i_NPath ?? "");
            writer.Write(i_Flags);
            writer.Write(i_CC);
            writer.Write(i_Mode);
            writer.Write(i_PHP);
            writer.Write(i_PMP);
            writer.Write(i_TGC);
            writer.Write(i_TA);
            // The count is fixed rather than taken from i_Stage.Length, and no count is written,
            // so the native reader must expect three stage records back to back. Any fourth array
            // element is ignored.
            for (int i = 0; i < 3; ++i)
            {
                i_Stage[i].ToData(writer);
            }
        }
    }

    [System.Serializable]
    public class CO2CALC_CO2BoosterDesign_Input_Stage
    {
        public int i_Enabled;
        public double i_Q;
        public double i_T0;
        public double i_TN;
        public double i_TS;
        public int i_NC;
        public String i_Typ = "";
        public int i_FCF;

        public void ToData(BinaryWriter writer)
        {
            // A stage is 4+8+8+8+8+4 = 40 bytes, then the length-prefixed type string, then 4 more
            // bytes. With an empty i_Typ the prefix is one byte, so the stage takes 45 bytes; a
            // longer type string shifts everything after it.
            writer.Write(i_Enabled);
            writer.Write(i_Q);
            writer.Write(i_T0);
            writer.Write(i_TN);
            writer.Write(i_TS);
            writer.Write(i_NC);
            writer.Write(i_Typ ?? "");
            writer.Write(i_FCF);
        }
    }

    /// <summary>
    /// Filled from the byte buffer the native side returns; FromData reads in the order it was written.
    /// </summary>
    [System.Serializable]
    public class CO2CALC_CO2BoosterDesign_Output
    {
        public int result;
        public int o_Err2;
        public String o_Err = "";
        public double o_E;
        /// <summary>
        /// Empty until FromData runs, so code that reads the output before a call sees zero rows
        /// rather than null.
        /// </summary>
        public CO2CALC_CO2Booster_OutData[] o_Data = new CO2CALC_CO2Booster_OutData[0];
        public CO2CALC_CO2Booster_EjectorOutData o_EjectorData = new CO2CALC_CO2Booster_EjectorOutData();

        /// <summary>
        /// One row per state point for the p-h diagram: Nr1, Nr2, P1, H1, T1, P2, H2, T2 and, in
        /// column 8, the text token of the point. Null entries are skipped; no points give null.
        /// </summary>
        public object[,] CreateDrawableData(CO2CALC_CO2BoosterDesign_SP[] sp)
        {
            if (sp == null)
            {
                return null;
            }

            // The method uses no instance state and works only on the array passed in. For
            // example, sp = {a, null, b} yields a 2 by 9 array whose rows come from a and b in
            // that order. An array holding only nulls returns null, just as a null argument does.
            var points = Array.FindAll(sp, p => p != null);
            if (points.Length == 0)
            {
                return null;
            }

            // Cells are object, so ints and doubles are boxed. Callers must cast each column back
            // to its own type: int for columns 0 and 1, double for 2 to 7, and string for 8.
            var data = new object[points.Length, 9];
            for (int i = 0; i < points.Length; ++i)
            {
                data[i, 0] = points[i].Nr1;
                data[i, 1] = points[i].Nr2;
                data[i, 2] = points[i].P1;
                data[i, 3] = points[i].H1;
                data[i, 4] = points[i].T1;
                data[i, 5] = points[i].P2;
                data[i, 6] = points[i].H2;
                data[i, 7] = points[i].T2;
                data[i, 8] = points[i].Text;
            }

            return data;
        }

        public void FromData(BinaryReader reader)
        {
            result = reader.ReadInt32();
            o_Err2 = reader.ReadInt32();
            o_Err = reader.ReadString();
            o_E = reader.ReadDouble();
            // The count read first sizes the array. A negative count makes array creation throw. A
            // zero count reads no circuit records and goes straight on to the ejector block.
            o_Data = new CO2CALC_CO2Booster_OutData[reader.ReadInt32()];
            for (int i = 0; i < o_Data.Length; ++i)
            {
                o_Data[i] = new CO2CALC_CO2Booster_OutData();
                o_Data[i].FromData(reader);
            }
            // A fresh ejector object is created on every read, so repeated FromData calls never
            // merge with earlier results. This block is read only after the last circuit record.
            o_EjectorData = new CO2CALC_CO2Booster_EjectorOutData();
            o_EjectorData.FromData(reader);
        }
    }

    [System.Serializable]
    public class CO2CALC_CO2Booster_OutData
    {
        public int NC;
        public double QC;
        public double QU;
        public double P;
        public double I;
        public double E;
        public double M;
        public double MEvap;
        public double MCond;
        public double MFG;
        public double PC;
        public double Part;
        public double TH;
        public double TS;
        public CO2CALC_CO2Booster_CompData[] CompData = new CO2CALC_CO2Booster_CompData[0];
        public CO2CALC_CO2BoosterDesign_SP[] SP = new CO2CALC_CO2BoosterDesign_SP[0];

        public void FromData(BinaryReader reader)
        {
            NC = reader.ReadInt32();
            QC = reader.ReadDouble();
            QU = reader.ReadDouble();
            P = reader.ReadDouble();
            I = reader.ReadDouble();
            E = reader.ReadDouble();
            M = reader.ReadDouble();
            MEvap = reader.ReadDouble();
            MCond = reader.ReadDouble();
            MFG = reader.ReadDouble();
            PC = reader.ReadDouble();
            Part = reader.ReadDouble();
            TH = reader.ReadDouble();
            TS = reader.ReadDouble();
            // Compressor rows come before state points, and each list has its own count, so both
            // must be read in this order to stay aligned with the buffer.
            CompData = new CO2CALC_CO2Booster_CompData[reader.ReadInt32()];
            for (int i = 0; i < CompData.Length; ++i)
            {
                CompData[i] = new CO2CALC_CO2Booster_CompData();
                CompData[i].FromData(reader);
            }
            SP = new CO2CALC_CO2BoosterDesign_SP[reader.ReadInt32()];
            for (int i = 0; i < SP.Length; ++i)
            {
                SP[i] = new CO2CALC_CO2BoosterDesign_SP();
                SP[i].FromData(reader);
            }
        }
    }

    /// <summary>
    /// Each row is two length-prefixed strings, then ten doubles (80 bytes), then six ints (24
    /// bytes), with no count of its own.
    /// </summary>
    [System.Serializable]
    public class CO2CALC_CO2Booster_CompData
    {
        public String Typ = "";
        public String VR = "";
        public double Part;
        public double QC;
        public double QU;
        public double P;
        public double I;
        public double EN;
        public double M;
        public double VG;
        public double TH;
        public double TS;
        public int FCF;
        public int FCFmin;
        public int FCFmax;
        public int hint1;
        public int hint2;
        public int hint3;

        public void FromData(BinaryReader reader)
        {
            Typ = reader.ReadString();
            VR = reader.ReadString();
            Part = reader.ReadDouble();
            QC = reader.ReadDouble();
            QU = reader.ReadDouble();
            P = reader.ReadDouble();
            I = reader.ReadDouble();
            EN = reader.ReadDouble();
            M = reader.ReadDouble();
            VG = reader.ReadDouble();
            TH = reader.ReadDouble();
            TS = reader.ReadDouble();
            FCF = reader.ReadInt32();
            FCFmin = reader.ReadInt32();
            FCFmax = reader.ReadInt32();
            hint1 = reader.ReadInt32();
            hint2 = reader.ReadInt32();
            hint3 = reader.ReadInt32();
        }
    }

    [System.Serializable]
    public class CO2CALC_CO2BoosterDesign_SP
    {
        /// <summary>
        /// The fixed part is 2 ints and 6 doubles (56 bytes), followed by the length-prefixed Text.
        /// CreateDrawableData copies these nine fields into one row in the same order.
        /// </summary>
        public int Nr1;
        public int Nr2;
        public double P1;
        public double H1;
        public double T1;
        public double P2;
        public double H2;
        public double T2;
        public String Text = "";

        public void FromData(BinaryReader reader)
        {
            Nr1 = reader.ReadInt32();
            Nr2 = reader.ReadInt32();
            P1 = reader.ReadDouble();
            H1 = reader.ReadDouble();
            T1 = reader.ReadDouble();
            P2 = reader.ReadDouble();
            H2 = reader.ReadDouble();
            T2 = reader.ReadDouble();
            Text = reader.ReadString();
        }
    }

    [System.Serializable]
    public class CO2CALC_CO2Booster_EjectorOutData
    {
        /// <summary>
        /// Follows the same count-then-items pattern as the circuit data: ejector rows first, then
        /// its own state points, which CreateDrawableData can also take.
        /// </summary>
        public int NE;
        public double EntrainmentRatio;
        public double MotiveMassflow;
        public double SuctionMassflow;
        public double PressureLift;
        public CO2CALC_CO2Booster_EjectorData[] EjectorData = new CO2CALC_CO2Booster_EjectorData[0];
        public CO2CALC_CO2BoosterDesign_SP[] SP = new CO2CALC_CO2BoosterDesign_SP[0];

        public void FromData(BinaryReader reader)
        {
            NE = reader.ReadInt32();
            EntrainmentRatio = reader.ReadDouble();
            MotiveMassflow = reader.ReadDouble();
            SuctionMassflow = reader.ReadDouble();
            PressureLift = reader.ReadDouble();
            EjectorData = new CO2CALC_CO2Booster_EjectorData[reader.ReadInt32()];
            for (int i = 0; i < EjectorData.Length; ++i)
            {
                EjectorData[i] = new CO2CALC_CO2Booster_EjectorData();
                EjectorData[i].FromData(reader);
            }
            SP = new CO2CALC_CO2BoosterDesign_SP[reader.ReadInt32()];
            for (int i = 0; i < SP.Length; ++i)
            {
                SP[i] = new CO2CALC_CO2BoosterDesign_SP();
                SP[i].FromData(reader);
            }
        }
    }

    [System.Serializable]
    public class CO2CALC_CO2Booster_EjectorData
    {
        /// <summary>
        /// Read as one string and five doubles, with no count or nested arrays.
        /// </summary>
        public String Typ = "";
        public double EntrainmentRatio;
        public double MotiveMassflow;
        public double SuctionMassflow;
        public double PressureLift;
        public double Utilization;

        public void FromData(BinaryReader reader)
        {
            Typ = reader.ReadString();
            EntrainmentRatio = reader.ReadDouble();
            MotiveMassflow = reader.ReadDouble();
            SuctionMassflow = reader.ReadDouble();
            PressureLift = reader.ReadDouble();
            Utilization = reader.ReadDouble();
        }
    }
}
