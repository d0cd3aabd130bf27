using System.Collections.Generic;

namespace Tordalio.Accessories
{
    /// <summary>
    /// One compressor of the calculation as an accessory sees it: its place in the plant, the
    /// accessory types it may take (index 0 is the automatic choice), the user's choice and the
    /// accessory results for it.
    /// </summary>
    public class AccessoryCompressor
    {
        public string CompressorType { get; set; } = "";
        public string CompressorName { get; set; } = "";
        public int CircleNo { get; set; }
        public int ComprNo { get; set; }
        public List<KeyValuePair<string, string>> AccessoryTypes { get; set; } = new List<KeyValuePair<string, string>>();
        public int SelectedAccessory { get; set; }
        public List<AccResultList> Result { get; set; } = new List<AccResultList>();
        public List<AccResultList> ResultBuffer { get; set; } = new List<AccResultList>();
        public int Error { get; set; }
        public string ErrorText { get; set; } = "";
        public List<string> HintText { get; set; } = new List<string>();
        public int RecommOpPoint { get; set; }
        public string RecommText { get; set; } = "";

        public void ClearResult()
        {
            Result.Clear();
            ResultBuffer.Clear();
            HintText.Clear();
            Error = 0;
            ErrorText = "";
            RecommText = "";
            RecommOpPoint = 0;
        }
    }
}
