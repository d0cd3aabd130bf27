/*
 * Holds the raw request fields in a mutable abstract record that other input records must derive
 * from. String members and the product-type array default to empty values instead of null, and
 * numeric and boolean members default to zero or false.
 */
namespace Tordalio.Selection.Platform.Inputs {
    public abstract record InputsDto {
        public string ModuleId { get; set; } = string.Empty;
        public string i_RPath { get; set; } = string.Empty;
        public string i_NPath { get; set; } = string.Empty;
        public int i_Flags { get; set; }
        public int i_Serie { get; set; }
        public int i_Method { get; set; }
        /// <summary>
        /// Array.Empty returns a shared zero-length array, so an unset value can be enumerated
        /// without a null check.
        /// </summary>
        public string[] i_ProductTypes { get; set; } = System.Array.Empty<string>();
        public int i_CC { get; set; }
        public string i_Ref { get; set; } = string.Empty;
        public double i_Q { get; set; }
        public double i_T0 { get; set; }
        public double i_TC { get; set; }
        public double i_TS { get; set; }
        public double i_TL { get; set; }
        public double i_TN { get; set; }
        public int i_NET { get; set; }
        public int i_DS { get; set; }
        public int i_OV { get; set; }
        public int i_FI { get; set; }
        public int i_FCV { get; set; }
        public int i_FCOF { get; set; }
        public int i_OP { get; set; }
        public float i_CR { get; set; }
        public bool i_IsUL { get; set; }
    }
}
