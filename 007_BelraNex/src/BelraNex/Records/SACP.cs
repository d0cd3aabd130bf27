/*
 * Carries compressor-pack design requests and results, plus two lookup calls, as byte buffers.
 * Each input writes its fields with BinaryWriter in declaration order, sending nulls as empty
 * strings, and each output reads a result code followed by its data with BinaryReader.
 * SACP_Design_Output is nested: it reads a count of rows, and each row reads its scalars, then a
 * counted array of compressor configurations, then exactly one performance, one oil-cooler and one
 * oil-separator record, in that order. Nothing in the buffer marks where a field ends, so every
 * FromData must read in exactly the order the bytes were produced.
 */
using System;
using System.IO;

namespace BelraNex
{
    /// <summary>
    /// Sent as a byte buffer written by ToData; the write order is the order the native side reads.
    /// </summary>
    [System.Serializable]
    public class SACP_Design_Input
    {
        public String i_RPath = "";
        public String i_NPath = "";
        public int i_Flags;
        public int i_CC;
        public String i_Ref = "";
        public String i_Typ = "";
        public double i_Q;
        public double i_T0;
        public double i_TC;
        public double i_TS;
        public double i_TL;
        public double i_TAmb;
        public int i_NC;
        public int i_OV;
        public int i_Freq;

        /// <summary>
        /// Writes four length-prefixed strings, five ints and six doubles, interleaved in
        /// declaration order; with every default the buffer is 4 × 1 + 5 × 4 + 6 × 8 = 72 bytes.
        /// </summary>
        public void ToData(BinaryWriter writer)
        {
            // The null guards on each string matter because BinaryWriter.Write(string) throws
            // ArgumentNullException on null.
            writer.Write(i_RPath ?? "");
            writer.Write(i_NPath ?? "");
            writer.Write(i_Flags);
            writer.Write(i_CC);
            writer.Write(i_Ref ?? "");
            writer.Write(i_Typ ?? "");
            writer.Write(i_Q);
            writer.Write(i_T0);
            writer.Write(i_TC);
            writer.Write(i_TS);
            writer.Write(i_TL);
            writer.Write(i_TAmb);
            writer.Write(i_NC);
            writer.Write(i_OV);
            writer.Write(i_Freq);
        }
    }

    /// <summary>
    /// Filled from the byte buffer the native side returns; FromData reads in the order it was written.
    /// </summary>
    [System.Serializable]
    public class SACP_Design_Output
    {
        public int result;
        public int O_NResults;
        public SACP_Design_Output_Data[] o_TData = new SACP_Design_Output_Data[0];

        /// <summary>
        /// O_NResults is read and kept, but only the Int32 that follows it sizes o_TData, and the
        /// two are never compared. A count of 0 gives an empty array, and a negative count throws
        /// OverflowException.
        /// </summary>
        public void FromData(BinaryReader reader)
        {
            result = reader.ReadInt32();
            O_NResults = reader.ReadInt32();
            o_TData = new SACP_Design_Output_Data[reader.ReadInt32()];
            for (int i = 0; i < o_TData.Length; ++i)
            {
                o_TData[i] = new SACP_Design_Output_Data();
                o_TData[i].FromData(reader);
            }
        }
    }

    [System.Serializable]
    public class SACP_Design_Output_Data
    {
        public int o_Error;
        public String o_Err = "";
        public int o_Hint1;
        public int o_Hint2;
        public int o_Hint3;
        public int o_NumCompressor;
        public SACP_Design_Output_CompressorConfig[] o_CompressorConfig = new SACP_Design_Output_CompressorConfig[0];
        public SACP_Design_Output_PerformanceData o_PerformanceData = new SACP_Design_Output_PerformanceData();
        public SACP_Design_Output_OilCoolerData o_OilCoolerData = new SACP_Design_Output_OilCoolerData();
        public SACP_Design_Output_OilSeparatorData o_OilSeparatorData = new SACP_Design_Output_OilSeparatorData();

        /// <summary>
        /// Reads in a fixed sequence: error int, error string, three hint ints, o_NumCompressor,
        /// then the compressor-config count and its records, then the three single nested records.
        /// </summary>
        public void FromData(BinaryReader reader)
        {
            o_Error = reader.ReadInt32();
            o_Err = reader.ReadString();
            o_Hint1 = reader.ReadInt32();
            o_Hint2 = reader.ReadInt32();
            o_Hint3 = reader.ReadInt32();
            // Like O_NResults, o_NumCompressor is stored apart from the array-length Int32 read
            // next, so the two values can differ.
            o_NumCompressor = reader.ReadInt32();
            o_CompressorConfig = new SACP_Design_Output_CompressorConfig[reader.ReadInt32()];
            for (int i = 0; i < o_CompressorConfig.Length; ++i)
            {
                o_CompressorConfig[i] = new SACP_Design_Output_CompressorConfig();
                o_CompressorConfig[i].FromData(reader);
            }
            // Fresh nested objects replace the ones created by the field initialisers, so values
            // from an earlier read never carry over. The three reads must stay in performance,
            // oil-cooler, oil-separator order.
            o_PerformanceData = new SACP_Design_Output_PerformanceData();
            o_PerformanceData.FromData(reader);
            o_OilCoolerData = new SACP_Design_Output_OilCoolerData();
            o_OilCoolerData.FromData(reader);
            o_OilSeparatorData = new SACP_Design_Output_OilSeparatorData();
            o_OilSeparatorData.FromData(reader);
        }
    }

    /// <summary>
    /// Although its fields carry the i_ prefix, this record is only filled by FromData from the
    /// returned buffer.
    /// </summary>
    [System.Serializable]
    public class SACP_Design_Output_CompressorConfig
    {
        public String i_Compressor = "";
        public double i_MotorSize;
        public double i_Speed;
        public int i_VSD;

        /// <summary>
        /// One record is a length-prefixed string, two doubles and an int; with an empty string
        /// that is 1 + 16 + 4 = 21 bytes.
        /// </summary>
        public void FromData(BinaryReader reader)
        {
            i_Compressor = reader.ReadString();
            i_MotorSize = reader.ReadDouble();
            i_Speed = reader.ReadDouble();
            i_VSD = reader.ReadInt32();
        }
    }

    [System.Serializable]
    public class SACP_Design_Output_PerformanceData
    {
        public String o_Typ = "";
        public double o_Q0;
        public double o_QU;
        public double o_QC;
        public double o_QH;
        public double o_QS;
        public double o_QA;
        public double o_PwR;
        public double o_COPw;
        public double o_MHD;
        public double o_MND;
        public double o_ME;
        public double o_PE;
        public double o_TE;
        public double o_TL;
        public double o_TCout;
        public double o_THcool;
        public double o_VOL;
        public double o_TOL;

        /// <summary>
        /// Reads a length-prefixed o_Typ followed by 18 doubles, so a record with an empty string
        /// takes 1 + 144 = 145 bytes.
        /// </summary>
        public void FromData(BinaryReader reader)
        {
            o_Typ = reader.ReadString();
            o_Q0 = reader.ReadDouble();
            o_QU = reader.ReadDouble();
            o_QC = reader.ReadDouble();
            o_QH = reader.ReadDouble();
            o_QS = reader.ReadDouble();
            o_QA = reader.ReadDouble();
            o_PwR = reader.ReadDouble();
            o_COPw = reader.ReadDouble();
            o_MHD = reader.ReadDouble();
            o_MND = reader.ReadDouble();
            o_ME = reader.ReadDouble();
            o_PE = reader.ReadDouble();
            o_TE = reader.ReadDouble();
            o_TL = reader.ReadDouble();
            o_TCout = reader.ReadDouble();
            o_THcool = reader.ReadDouble();
            o_VOL = reader.ReadDouble();
            o_TOL = reader.ReadDouble();
        }
    }

    [System.Serializable]
    public class SACP_Design_Output_OilCoolerData
    {
        public String o_Type = "";
        public double o_Capacity;
        public double o_Load;
        public double o_OilInletTemp;
        public double o_OilOutletTemp;
        public double o_OilVolumeFlow;
        public double o_CoolantInletTemp;
        public double o_CoolantOutletTemp;
        public double o_CoolantVolumeFlow;
        public double o_CoolantPressureDrop;

        /// <summary>
        /// Reads o_Type and nine doubles; with an empty string the record is 1 + 72 = 73 bytes.
        /// </summary>
        public void FromData(BinaryReader reader)
        {
            o_Type = reader.ReadString();
            o_Capacity = reader.ReadDouble();
            o_Load = reader.ReadDouble();
            o_OilInletTemp = reader.ReadDouble();
            o_OilOutletTemp = reader.ReadDouble();
            o_OilVolumeFlow = reader.ReadDouble();
            o_CoolantInletTemp = reader.ReadDouble();
            o_CoolantOutletTemp = reader.ReadDouble();
            o_CoolantVolumeFlow = reader.ReadDouble();
            o_CoolantPressureDrop = reader.ReadDouble();
        }
    }

    [System.Serializable]
    public class SACP_Design_Output_OilSeparatorData
    {
        public String o_Typ = "";
        public double o_Load;
        public double o_OilVolume;

        /// <summary>
        /// This is the last block of each row: o_Typ and two doubles, 17 bytes with an empty
        /// string. The next row's o_Error starts straight after it.
        /// </summary>
        public void FromData(BinaryReader reader)
        {
            o_Typ = reader.ReadString();
            o_Load = reader.ReadDouble();
            o_OilVolume = reader.ReadDouble();
        }
    }

    /// <summary>
    /// Sent as a byte buffer written by ToData; the write order is the order the native side reads.
    /// </summary>
    [System.Serializable]
    public class SACP_GetAcpDesignation_Input
    {
        public int i_Flags;
        public String i_Typ = "";
        public int i_NC;
        public String i_Ref = "";

        /// <summary>
        /// Writes int, string, int, string in that order; with both strings empty the buffer is 4 +
        /// 1 + 4 + 1 = 10 bytes.
        /// </summary>
        public void ToData(BinaryWriter writer)
        {
            writer.Write(i_Flags);
            writer.Write(i_Typ ?? "");
            writer.Write(i_NC);
            writer.Write(i_Ref ?? "");
        }
    }

    /// <summary>
    /// Filled from the byte buffer the native side returns; FromData reads in the order it was written.
    /// </summary>
    [System.Serializable]
    public class SACP_GetAcpDesignation_Output
    {
        public int result;
        public String o_AcpDesignation = "";

        /// <summary>
        /// Reads the result code and then one length-prefixed string; a buffer that ends before the
        /// string throws EndOfStreamException.
        /// </summary>
        public void FromData(BinaryReader reader)
        {
            result = reader.ReadInt32();
            o_AcpDesignation = reader.ReadString();
        }
    }

    /// <summary>
    /// Sent as a byte buffer written by ToData; the write order is the order the native side reads.
    /// </summary>
    [System.Serializable]
    public class SACP_GetMotorList_Input
    {
        public String i_NPath = "";
        public int i_CC;
        public String i_Typ = "";
        public int i_Freq;

        /// <summary>
        /// The string-int-string-int interleaving written here is exactly what the receiving side
        /// must read back.
        /// </summary>
        public void ToData(BinaryWriter writer)
        {
            writer.Write(i_NPath ?? "");
            writer.Write(i_CC);
            writer.Write(i_Typ ?? "");
            writer.Write(i_Freq);
        }
    }

    /// <summary>
    /// Filled from the byte buffer the native side returns; FromData reads in the order it was written.
    /// </summary>
    [System.Serializable]
    public class SACP_GetMotorList_Output
    {
        public int result;
        /// <summary>
        /// Starts as an empty array, not null, and FromData replaces it with a new array on every
        /// call.
        /// </summary>
        public double[] o_MotorList = new double[0];

        /// <summary>
        /// The Int32 after result is the element count. For example, a count of 3 means 3 doubles
        /// follow, so the buffer is 4 + 4 + 3 × 8 = 32 bytes.
        /// </summary>
        public void FromData(BinaryReader reader)
        {
            result = reader.ReadInt32();
            o_MotorList = new double[reader.ReadInt32()];
            for (int i = 0; i < o_MotorList.Length; ++i)
            {
                o_MotorList[i] = reader.ReadDouble();
            }
        }
    }
}
