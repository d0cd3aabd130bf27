/*
 * Carries oil-cooler and oil-separator design requests and results as byte buffers. Input records
 * write themselves with BinaryWriter through ToData: each parent writes its own scalars, then
 * calls ToData on each child in turn. Output records rebuild themselves with BinaryReader through
 * FromData: they read a count and then one freshly created child record per count. The OCA and OCW
 * families have identical field lists and byte order, yet they are separate classes, so a layout
 * change to one does not reach the other. SACC_OSDesign_Output is the exception: it is marshalled
 * as a sequential-layout record with BSTR strings instead of being read from a stream.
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
    public class SACC_OCADesign_Input
    {
        public int i_Flags;
        public int i_Com;
        /// <summary>
        /// ToData writes exactly 10 entries of i_TCTyp and of i_TTyp. A replacement array with
        /// fewer than 10 elements makes the loop throw IndexOutOfRangeException, and entries past
        /// the tenth are never sent.
        /// </summary>
        public String[] i_TCTyp = new String[] { "", "", "", "", "", "", "", "", "", "" };
        public SACC_OCADesign_Input_TTyp[] i_TTyp = new SACC_OCADesign_Input_TTyp[] { new SACC_OCADesign_Input_TTyp(), new SACC_OCADesign_Input_TTyp(), new SACC_OCADesign_Input_TTyp(), new SACC_OCADesign_Input_TTyp(), new SACC_OCADesign_Input_TTyp(), new SACC_OCADesign_Input_TTyp(), new SACC_OCADesign_Input_TTyp(), new SACC_OCADesign_Input_TTyp(), new SACC_OCADesign_Input_TTyp(), new SACC_OCADesign_Input_TTyp() };

        /// <summary>
        /// With every default in place the buffer is 4 + 4 bytes of ints, 10 one-byte empty strings
        /// and 10 TTyp records of 29 bytes, so 308 bytes in all.
        /// </summary>
        public void ToData(BinaryWriter writer)
        {
            writer.Write(i_Flags);
            writer.Write(i_Com);
            for (int i = 0; i < 10; ++i)
            {
                // BinaryWriter.Write(string) throws on null, so a null entry goes out as an empty
                // string, which is a single zero length-prefix byte.
                writer.Write(i_TCTyp[i] ?? "");
            }
            for (int i = 0; i < 10; ++i)
            {
                // Each child appends its bytes straight after the ten strings, so the native
                // reader sees all strings first and then all type records; a null element here
                // throws NullReferenceException.
                i_TTyp[i].ToData(writer);
            }
        }
    }

    [System.Serializable]
    public class SACC_OCADesign_Input_TTyp
    {
        public String i_Typ = "";
        public int i_NTyp;
        public double i_QOL;
        public double i_OV;
        public double i_TOL;

        /// <summary>
        /// Writes a length-prefixed i_Typ, one int and three doubles; with an empty i_Typ that is 1
        /// + 4 + 3 × 8 = 29 bytes per record.
        /// </summary>
        public void ToData(BinaryWriter writer)
        {
            writer.Write(i_Typ ?? "");
            writer.Write(i_NTyp);
            writer.Write(i_QOL);
            writer.Write(i_OV);
            writer.Write(i_TOL);
        }
    }

    /// <summary>
    /// Filled from the byte buffer the native side returns; FromData reads in the order it was written.
    /// </summary>
    [System.Serializable]
    public class SACC_OCADesign_Output
    {
        public int result;
        public int o_Total;
        /// <summary>
        /// Starts as an empty array rather than null, so code reading o_TData before FromData sees
        /// zero rows.
        /// </summary>
        public SACC_OCADesign_Output_Data[] o_TData = new SACC_OCADesign_Output_Data[0];

        /// <summary>
        /// Reads result, then o_Total, then a separate Int32 that alone sizes o_TData; o_Total is
        /// stored but never compared with that count. A count of 0 leaves an empty array, a
        /// negative count throws OverflowException, and a buffer that ends early throws
        /// EndOfStreamException.
        /// </summary>
        public void FromData(BinaryReader reader)
        {
            result = reader.ReadInt32();
            o_Total = reader.ReadInt32();
            o_TData = new SACC_OCADesign_Output_Data[reader.ReadInt32()];
            for (int i = 0; i < o_TData.Length; ++i)
            {
                // Each element is created fresh before it reads, so rows from an earlier FromData
                // call are not kept.
                o_TData[i] = new SACC_OCADesign_Output_Data();
                o_TData[i].FromData(reader);
            }
        }
    }

    [System.Serializable]
    public class SACC_OCADesign_Output_Data
    {
        public int o_Err;
        public String o_Typ = "";
        public int o_NTyp;
        public double o_QOL;
        public double o_QOD;
        public double o_OV;
        public double o_OVD;
        public double o_TOilout;
        public double o_TWO;
        public double o_DP;
        public double o_DPwater;
        public double o_VI;
        public double o_Vwatermin;
        public double o_Vwatermax;
        public int o_Pass;

        /// <summary>
        /// Reads one int, a length-prefixed string, one int, eleven doubles and one int. With an
        /// empty o_Typ one row takes 4 + 1 + 4 + 88 + 4 = 101 bytes, and the next row begins right
        /// after it.
        /// </summary>
        public void FromData(BinaryReader reader)
        {
            o_Err = reader.ReadInt32();
            o_Typ = reader.ReadString();
            o_NTyp = reader.ReadInt32();
            o_QOL = reader.ReadDouble();
            o_QOD = reader.ReadDouble();
            o_OV = reader.ReadDouble();
            o_OVD = reader.ReadDouble();
            o_TOilout = reader.ReadDouble();
            o_TWO = reader.ReadDouble();
            o_DP = reader.ReadDouble();
            o_DPwater = reader.ReadDouble();
            o_VI = reader.ReadDouble();
            o_Vwatermin = reader.ReadDouble();
            o_Vwatermax = reader.ReadDouble();
            o_Pass = reader.ReadInt32();
        }
    }

    /// <summary>
    /// Sent as a byte buffer written by ToData; the write order is the order the native side reads.
    /// </summary>
    [System.Serializable]
    public class SACC_OCWDesign_Input
    {
        public int i_Flags;
        public int i_Com;
        public String[] i_TCTyp = new String[] { "", "", "", "", "", "", "", "", "", "" };
        public SACC_OCWDesign_Input_TTyp[] i_TTyp = new SACC_OCWDesign_Input_TTyp[] { new SACC_OCWDesign_Input_TTyp(), new SACC_OCWDesign_Input_TTyp(), new SACC_OCWDesign_Input_TTyp(), new SACC_OCWDesign_Input_TTyp(), new SACC_OCWDesign_Input_TTyp(), new SACC_OCWDesign_Input_TTyp(), new SACC_OCWDesign_Input_TTyp(), new SACC_OCWDesign_Input_TTyp(), new SACC_OCWDesign_Input_TTyp(), new SACC_OCWDesign_Input_TTyp() };

        /// <summary>
        /// Same byte layout as SACC_OCADesign_Input.ToData: two ints, ten strings with null sent as
        /// empty, then ten TTyp records, and the same 10-entry rule applies to both arrays.
        /// </summary>
        public void ToData(BinaryWriter writer)
        {
            writer.Write(i_Flags);
            writer.Write(i_Com);
            for (int i = 0; i < 10; ++i)
            {
                writer.Write(i_TCTyp[i] ?? "");
            }
            for (int i = 0; i < 10; ++i)
            {
                i_TTyp[i].ToData(writer);
            }
        }
    }

    [System.Serializable]
    public class SACC_OCWDesign_Input_TTyp
    {
        public String i_Typ = "";
        public int i_NTyp;
        public double i_QOL;
        public double i_OV;
        public double i_TOL;

        /// <summary>
        /// Writes the same sequence as the OCA type record, 29 bytes when i_Typ is empty.
        /// </summary>
        public void ToData(BinaryWriter writer)
        {
            writer.Write(i_Typ ?? "");
            writer.Write(i_NTyp);
            writer.Write(i_QOL);
            writer.Write(i_OV);
            writer.Write(i_TOL);
        }
    }

    /// <summary>
    /// Filled from the byte buffer the native side returns; FromData reads in the order it was written.
    /// </summary>
    [System.Serializable]
    public class SACC_OCWDesign_Output
    {
        public int result;
        public int o_Total;
        public SACC_OCWDesign_Output_Data[] o_TData = new SACC_OCWDesign_Output_Data[0];

        /// <summary>
        /// Mirrors SACC_OCADesign_Output.FromData: the Int32 read after o_Total sizes o_TData, and
        /// each row is a new SACC_OCWDesign_Output_Data.
        /// </summary>
        public void FromData(BinaryReader reader)
        {
            result = reader.ReadInt32();
            o_Total = reader.ReadInt32();
            o_TData = new SACC_OCWDesign_Output_Data[reader.ReadInt32()];
            for (int i = 0; i < o_TData.Length; ++i)
            {
                o_TData[i] = new SACC_OCWDesign_Output_Data();
                o_TData[i].FromData(reader);
            }
        }
    }

    [System.Serializable]
    public class SACC_OCWDesign_Output_Data
    {
        public int o_Err;
        public String o_Typ = "";
        public int o_NTyp;
        public double o_QOL;
        public double o_QOD;
        public double o_OV;
        public double o_OVD;
        public double o_TOilout;
        public double o_TWO;
        public double o_DP;
        public double o_DPwater;
        public double o_VI;
        public double o_Vwatermin;
        public double o_Vwatermax;
        public int o_Pass;

        /// <summary>
        /// Field order matches SACC_OCADesign_Output_Data.FromData, so rows of both families parse
        /// identically.
        /// </summary>
        public void FromData(BinaryReader reader)
        {
            o_Err = reader.ReadInt32();
            o_Typ = reader.ReadString();
            o_NTyp = reader.ReadInt32();
            o_QOL = reader.ReadDouble();
            o_QOD = reader.ReadDouble();
            o_OV = reader.ReadDouble();
            o_OVD = reader.ReadDouble();
            o_TOilout = reader.ReadDouble();
            o_TWO = reader.ReadDouble();
            o_DP = reader.ReadDouble();
            o_DPwater = reader.ReadDouble();
            o_VI = reader.ReadDouble();
            o_Vwatermin = reader.ReadDouble();
            o_Vwatermax = reader.ReadDouble();
            o_Pass = reader.ReadInt32();
        }
    }

    /// <summary>
    /// Sent as a byte buffer written by ToData; the write order is the order the native side reads.
    /// </summary>
    [System.Serializable]
    public class SACC_OSDesign_Input
    {
        public int i_Flags;
        public String i_Ref = "";
        public String i_Typ = "";
        public double i_T0;
        public double i_TC;
        public double i_M;
        public double i_VOL;

        /// <summary>
        /// Writes one int, two length-prefixed strings with null sent as empty, then four doubles;
        /// with both strings empty that is 4 + 1 + 1 + 32 = 38 bytes.
        /// </summary>
        public void ToData(BinaryWriter writer)
        {
            writer.Write(i_Flags);
            writer.Write(i_Ref ?? "");
            writer.Write(i_Typ ?? "");
            writer.Write(i_T0);
            writer.Write(i_TC);
            writer.Write(i_M);
            writer.Write(i_VOL);
        }
    }

    /// <summary>
    /// Marshalled in place: sequential layout, so the field order is the native record's order.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public class SACC_OSDesign_Output
    {
        /// <summary>
        /// Fields sit in declaration order, with BSTR pointers for the two strings. Moving, adding
        /// or retyping any field shifts the offset of every later field the native side fills.
        /// </summary>
        public int result;
        [MarshalAs(UnmanagedType.BStr)]
        public String o_Typ = "";
        public double o_DP;
        public double o_Eff;
        [MarshalAs(UnmanagedType.BStr)]
        public String o_Err = "";
    }
}
