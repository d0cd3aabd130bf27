/*
 * Builds the byte buffer sent to a native heat-recovery design routine and parses the buffer it
 * returns. The input writes a fixed header and then exactly three exchanger blocks through a
 * BinaryWriter. The output reads a result code, a second error code and a count-prefixed list of
 * exchanger results, each carrying two count-prefixed point curves. The write and read sequences
 * are the only description of the format, so both must keep the native order.
 */
using System;
using System.IO;

namespace BelraNex
{
    /// <summary>
    /// Sent as a byte buffer written by ToData; the write order is the order the native side reads.
    /// </summary>
    [System.Serializable]
    public class HeatRecovery_Design_Input
    {
        public int i_Flags;
        public double i_RefrInTemperature;
        public double i_RefrPressure;
        public double i_RefrMassflow;
        public double i_TotalCapacity;
        public int i_NoHX;
        /// <summary>
        /// Three default blocks are preallocated because ToData writes three. A shorter array, or a
        /// null element, makes ToData throw.
        /// </summary>
        public HeatRecovery_Design_Input_HX[] i_Array = new HeatRecovery_Design_Input_HX[] { new HeatRecovery_Design_Input_HX(), new HeatRecovery_Design_Input_HX(), new HeatRecovery_Design_Input_HX() };

        public void ToData(BinaryWriter writer)
        {
            writer.Write(i_Flags);
            writer.Write(i_RefrInTemperature);
            writer.Write(i_RefrPressure);
            writer.Write(i_RefrMassflow);
            writer.Write(i_TotalCapacity);
            writer.Write(i_NoHX);
            // The loop writes three blocks regardless of i_NoHX. BinaryWriter writes 4-byte ints
            // and 8-byte doubles, so the header is 4 + 4*8 + 4 = 40 bytes and each block is 5*8 =
            // 40 bytes, giving 160 bytes in total.
            for (int i = 0; i < 3; ++i)
            {
                i_Array[i].ToData(writer);
            }
        }
    }

    [System.Serializable]
    public class HeatRecovery_Design_Input_HX
    {
        public double i_Capacity;
        public double i_FluidInTemperature;
        public double i_FluidOutTemperature;
        public double i_FluidSpecHeatCapacity;
        public double i_MinPinchPoint;

        public void ToData(BinaryWriter writer)
        {
            writer.Write(i_Capacity);
            writer.Write(i_FluidInTemperature);
            writer.Write(i_FluidOutTemperature);
            writer.Write(i_FluidSpecHeatCapacity);
            writer.Write(i_MinPinchPoint);
        }
    }

    /// <summary>
    /// Filled from the byte buffer the native side returns; FromData reads in the order it was written.
    /// </summary>
    [System.Serializable]
    public class HeatRecovery_Design_Output
    {
        public int result;
        public int o_Err2;
        public HeatRecovery_Design_Output_HX[] o_HXArray = new HeatRecovery_Design_Output_HX[0];

        public void FromData(BinaryReader reader)
        {
            result = reader.ReadInt32();
            o_Err2 = reader.ReadInt32();
            // The array length comes from the stream. Zero gives an empty array, a negative count
            // throws OverflowException, and a truncated stream throws EndOfStreamException partway
            // through filling.
            o_HXArray = new HeatRecovery_Design_Output_HX[reader.ReadInt32()];
            for (int i = 0; i < o_HXArray.Length; ++i)
            {
                o_HXArray[i] = new HeatRecovery_Design_Output_HX();
                o_HXArray[i].FromData(reader);
            }
        }
    }

    [System.Serializable]
    public class HeatRecovery_Design_Output_HX
    {
        public double o_RefrOutTemperature;
        public double o_FluidMassflow;
        public double o_PinchPoint;
        public double o_LogDeltaT;
        public double o_DeltaT1;
        public double o_DeltaT2;
        public HeatRecovery_Design_Output_ThPoint[] o_RefrThCurve = new HeatRecovery_Design_Output_ThPoint[0];
        public HeatRecovery_Design_Output_ThPoint[] o_FluidThCurve = new HeatRecovery_Design_Output_ThPoint[0];

        public void FromData(BinaryReader reader)
        {
            o_RefrOutTemperature = reader.ReadDouble();
            o_FluidMassflow = reader.ReadDouble();
            o_PinchPoint = reader.ReadDouble();
            o_LogDeltaT = reader.ReadDouble();
            o_DeltaT1 = reader.ReadDouble();
            o_DeltaT2 = reader.ReadDouble();
            // Each curve is its own count-prefixed list of 32-byte points. Example: with 2
            // refrigerant points and 3 fluid points, this exchanger takes 48 + 4 + 64 + 4 + 96 =
            // 216 bytes.
            o_RefrThCurve = new HeatRecovery_Design_Output_ThPoint[reader.ReadInt32()];
            for (int i = 0; i < o_RefrThCurve.Length; ++i)
            {
                o_RefrThCurve[i] = new HeatRecovery_Design_Output_ThPoint();
                o_RefrThCurve[i].FromData(reader);
            }
            o_FluidThCurve = new HeatRecovery_Design_Output_ThPoint[reader.ReadInt32()];
            for (int i = 0; i < o_FluidThCurve.Length; ++i)
            {
                o_FluidThCurve[i] = new HeatRecovery_Design_Output_ThPoint();
                o_FluidThCurve[i].FromData(reader);
            }
        }
    }

    [System.Serializable]
    public class HeatRecovery_Design_Output_ThPoint
    {
        public double o_H1;
        public double o_T1;
        public double o_H2;
        public double o_T2;

        /// <summary>
        /// Reads four doubles in the order H1, T1, H2, T2; no count prefix comes before a point.
        /// </summary>
        public void FromData(BinaryReader reader)
        {
            o_H1 = reader.ReadDouble();
            o_T1 = reader.ReadDouble();
            o_H2 = reader.ReadDouble();
            o_T2 = reader.ReadDouble();
        }
    }
}
