using System.Collections.Generic;

namespace Tordalio.Accessories
{
    /// <summary>
    /// General accessory options of a compressor (switches and choices kept by id in the input);
    /// nothing is sized, so Calculate only clears the results.
    /// </summary>
    public class GeneralOptions : AccessoryBase
    {
        public override bool Enabled
        {
            get { return Calculation.Input.GeneralOptionsEnabled; }
            set
            {
                if (Calculation.Input.GeneralOptionsEnabled != value)
                {
                    Calculation.Input.GeneralOptionsEnabled = value;
                    FireOnEnabledEvent();
                }
            }
        }

        public override enAccKind Type
        {
            get { return enAccKind.GeneralOptions; }
        }

        /// <summary>
        /// Stores the value chosen for the option id.
        /// </summary>
        public void OptionChanged(string id, int value)
        {
            Calculation.Input.SetGeneralAccessoryOption(id, value);
        }

        /// <summary>
        /// The products the chosen options make up (basic module and extension board of each
        /// compressor), each once, for the technical data of the documentation.
        /// </summary>
        public List<KeyValuePair<string, string>> GetTechDataTypes()
        {
            List<KeyValuePair<string, string>> res = new List<KeyValuePair<string, string>>();
            foreach (AccessoryCompressor ac in Compressors)
            {
                AccOptionsResultList opts = Calculation.GetAccOptionsList(ac.CompressorType);
                foreach (string type in new string[] { opts.BasicModule, opts.ExtensionBoard })
                {
                    if (!string.IsNullOrEmpty(type) && !res.Exists(t => t.Key == type))
                    {
                        res.Add(new KeyValuePair<string, string>(type, type));
                    }
                }
            }
            return res;
        }

        public override void Reset()
        {
            base.Reset();
            Calculation.Input.ClearGeneralAccessoryOption();
        }
    }
}
