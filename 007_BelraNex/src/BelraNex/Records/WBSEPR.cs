using System;
using System.IO;
using System.Runtime.InteropServices;

namespace BelraNex
{
    /// <summary>
    /// Sent as a byte buffer written by ToData; the write order is the order the native side reads.
    /// </summary>
    [System.Serializable]
    public class WBSEPR_SEPRCoefficient_Input
    {
        public int i_Flags;
        public int i_Op;
        public double i_DF;
        public WBSEPR_SEPRCoefficient_Input_QPArray[] i_QPArray = new WBSEPR_SEPRCoefficient_Input_QPArray[] { new WBSEPR_SEPRCoefficient_Input_QPArray(), new WBSEPR_SEPRCoefficient_Input_QPArray(), new WBSEPR_SEPRCoefficient_Input_QPArray(), new WBSEPR_SEPRCoefficient_Input_QPArray(), new WBSEPR_SEPRCoefficient_Input_QPArray(), new WBSEPR_SEPRCoefficient_Input_QPArray(), new WBSEPR_SEPRCoefficient_Input_QPArray() };

        public void ToData(BinaryWriter writer)
        {
            writer.Write(i_Flags);
            writer.Write(i_Op);
            writer.Write(i_DF);
            for (int i = 0; i < 7; ++i)
            {
                i_QPArray[i].ToData(writer);
            }
        }
    }

    [System.Serializable]
    public class WBSEPR_SEPRCoefficient_Input_QPArray
    {
        public double Q0;
        public double PE;

        public void ToData(BinaryWriter writer)
        {
            writer.Write(Q0);
            writer.Write(PE);
        }
    }

    /// <summary>
    /// Marshalled in place: sequential layout, so the field order is the native record's order.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public class WBSEPR_SEPRCoefficient_Output
    {
        public int result;
        public double o_SEPR;
        public double o_PA;
        public double o_EA;
        public double o_EB;
        public double o_EC;
        public double o_ED;
        public double o_QRB;
        public double o_QRC;
        public double o_QRD;
    }
}
