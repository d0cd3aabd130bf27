using System;
using System.IO;

namespace BelraNex
{
    /// <summary>
    /// Sent as a byte buffer written by ToData; the write order is the order the native side reads.
    /// </summary>
    [System.Serializable]
    public class WBCFG_ScrollComb_Input
    {
        public int i_Comb;
        public int i_NC;
        public int i_Serie;
        public int i_CC;
        public String[] i_TTyp = new String[] { "", "", "", "", "", "", "", "", "", "" };

        public void ToData(BinaryWriter writer)
        {
            writer.Write(i_Comb);
            writer.Write(i_NC);
            writer.Write(i_Serie);
            writer.Write(i_CC);
            for (int i = 0; i < 10; ++i)
            {
                writer.Write(i_TTyp[i] ?? "");
            }
        }
    }

    /// <summary>
    /// Filled from the byte buffer the native side returns; FromData reads in the order it was written.
    /// </summary>
    [System.Serializable]
    public class WBCFG_ScrollComb_Output
    {
        public int result;
        public String[] o_TScroll = new String[0];

        public void FromData(BinaryReader reader)
        {
            result = reader.ReadInt32();
            o_TScroll = new String[reader.ReadInt32()];
            for (int i = 0; i < o_TScroll.Length; ++i)
            {
                o_TScroll[i] = reader.ReadString();
            }
        }
    }
}
