/*
 * Mixes both transfer styles across two native calls. The design input is sent as a byte buffer:
 * EFI_Design_Input writes its scalars and then hands the same writer to its nested data record,
 * while the design result comes back marshalled in place. The limit-restriction call does the
 * reverse: its input is marshalled in place, and its output is read from a buffer that includes a
 * two-dimensional restriction table whose size travels with it. Buffer records rely on write and
 * read order; marshalled records rely on field order and types.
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
    public class EFI_Design_Input
    {
        public String i_RPath = "";
        public int i_Flags;
        public int i_Mode;
        public String i_Ref = "";
        public double i_T0;
        public double i_TC;
        public double i_TS;
        public double i_TL;
        public int i_TM;
        public double i_TLC;
        public double i_TN;
        public int i_EC;
        public double i_Tamb;
        public double i_Altitude;
        public int i_FCV;
        public int i_FCOF;
        public String i_FITyp = "";
        /// <summary>
        /// Always constructed, and ToData calls into it unconditionally. Setting it to null makes
        /// serialization throw after the outer fields have already been written.
        /// </summary>
        public EFI_Design_Input_Data i_Data = new EFI_Design_Input_Data();

        public void ToData(BinaryWriter writer)
        {
            // Null strings are written as empty length-prefixed strings rather than letting
            // BinaryWriter throw.
            writer.Write(i_RPath ?? "");
            writer.Write(i_Flags);
            writer.Write(i_Mode);
            writer.Write(i_Ref ?? "");
            writer.Write(i_T0);
            writer.Write(i_TC);
            writer.Write(i_TS);
            writer.Write(i_TL);
            writer.Write(i_TM);
            writer.Write(i_TLC);
            writer.Write(i_TN);
            writer.Write(i_EC);
            writer.Write(i_Tamb);
            writer.Write(i_Altitude);
            writer.Write(i_FCV);
            writer.Write(i_FCOF);
            writer.Write(i_FITyp ?? "");
            // The nested record is written inline with no length or marker, so the reader must
            // know it follows i_FITyp directly.
            i_Data.ToData(writer);
        }
    }

    [System.Serializable]
    public class EFI_Design_Input_Data
    {
        public String i_CTyp = "";
        public int i_Modul;
        public int i_Net;
        public int i_OV;
        public int i_OP;
        public int i_FCF;
        public int i_FCFmin;
        public int i_FCFmax;
        public double i_Pe;
        public double i_Ie;
        public double i_VG;
        public double i_VH;
        public double i_WC;

        public void ToData(BinaryWriter writer)
        {
            // The data record's numbers come only after this length-prefixed type string, so a
            // longer i_CTyp shifts every later byte. The seven ints (28 bytes) are then followed
            // by five doubles (40 bytes).
            writer.Write(i_CTyp ?? "");
            writer.Write(i_Modul);
            writer.Write(i_Net);
            writer.Write(i_OV);
            writer.Write(i_OP);
            writer.Write(i_FCF);
            writer.Write(i_FCFmin);
            writer.Write(i_FCFmax);
            writer.Write(i_Pe);
            writer.Write(i_Ie);
            writer.Write(i_VG);
            writer.Write(i_VH);
            writer.Write(i_WC);
        }
    }

    /// <summary>
    /// Marshalled in place: sequential layout, so the field order is the native record's order.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public class EFI_Design_Output
    {
        public int result;
        [MarshalAs(UnmanagedType.BStr)]
        public String o_FITyp = "";
        public double o_Pe;
        public double o_Ie;
        public double o_Se;
        public int o_Hint1;
        public int o_Hint2;
        public int o_Hint3;
        [MarshalAs(UnmanagedType.BStr)]
        public String o_Err = "";
    }

    /// <summary>
    /// Marshalled in place: sequential layout, so the field order is the native record's order.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public class EFI_LimitRestriction_Input
    {
        [MarshalAs(UnmanagedType.BStr)]
        public String i_RPath = "";
        [MarshalAs(UnmanagedType.BStr)]
        public String i_NPath = "";
        public int i_Flags;
        [MarshalAs(UnmanagedType.BStr)]
        public String i_CTyp = "";
        public int i_CTypStyle;
        [MarshalAs(UnmanagedType.BStr)]
        public String i_Ref = "";
        public int i_NET;
        public int i_OV;
        public int i_FCF;
        public int i_FCV;
        public int i_FCOF;
        public int i_OP;
        public int i_Modul;
        public double i_Tamb;
        public double i_Altitude;
        public int i_TM;
        public double i_TLC;
        [MarshalAs(UnmanagedType.BStr)]
        public String i_FITyp = "";
        /// <summary>
        /// i_WC is a float here, while EFI_Design_Input_Data carries WC as a double. Each record
        /// must match its own native layout.
        /// </summary>
        public float i_WC;
    }

    /// <summary>
    /// Filled from the byte buffer the native side returns; FromData reads in the order it was written.
    /// </summary>
    [System.Serializable]
    public class EFI_LimitRestriction_Output
    {
        public int result;
        /// <summary>
        /// Starts as a 0 by 0 array, so it is never null before FromData runs.
        /// </summary>
        public double[,] o_Restr = new double[0, 0];
        public int o_HintLimit;
        public int o_Hint1;
        public int o_Hint2;
        public String o_Err = "";

        public void FromData(BinaryReader reader)
        {
            result = reader.ReadInt32();
            // Rows and columns arrive as two Int32 values, followed by rows times columns doubles
            // in row-major order. With 2 rows and 3 columns, six doubles fill [0,0], [0,1], [0,2],
            // [1,0], [1,1] and [1,2]. If either size is zero, no doubles are read and the hint
            // fields come next.
            int o_RestrRows = reader.ReadInt32();
            int o_RestrCols = reader.ReadInt32();
            o_Restr = new double[o_RestrRows, o_RestrCols];
            for (int i = 0; i < o_RestrRows; ++i)
            {
                for (int j = 0; j < o_RestrCols; ++j)
                {
                    o_Restr[i, j] = reader.ReadDouble();
                }
            }
            // The hint fields follow the table directly, so a size that does not match the number
            // of doubles written shifts every later field.
            o_HintLimit = reader.ReadInt32();
            o_Hint1 = reader.ReadInt32();
            o_Hint2 = reader.ReadInt32();
            o_Err = reader.ReadString();
        }
    }
}
