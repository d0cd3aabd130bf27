/*
 * Short parameter keys, all lowercase; CalcId "cid" and Module "mod" equal the parameter names of
 * ICalculationService.GetUILogic. The values must stay distinct so that each key identifies
 * exactly one parameter.
 */
namespace DRATAREN.Utils
{
    public static class ParamConstants
    {
        /// <summary>
        /// t
        /// </summary>
        public const string Type = "t";

        public const string CalcId = "cid";

        /// <summary>
        /// Width
        /// </summary>
        public const string Width = "w";

        /// <summary>
        /// Height
        /// </summary>
        public const string Height = "h";

        /// <summary>
        /// Current date
        /// </summary>
        public const string CurrentDate = "x";

        /// <summary>
        /// Q0%
        /// </summary>
        public const string Qo = "qo";

        /// <summary>
        /// From here the values are the lowercased names or abbreviations of them, e.g. Method is
        /// meth and CompressorType is typ.
        /// </summary>
        public const string Eer = "eer";

        public const string Method = "meth";

        public const string Serie = "serie";

        public const string Module = "mod";

        public const string Category = "category";

        public const string Country = "country";

        public const string Language = "lang";

        public const string CompressorType = "typ";

        /// <summary>
        /// Minimum and maximum bounds for To and Tc, with To and Tc themselves below; each value is
        /// its constant name in lowercase.
        /// </summary>
        public const string ToMin = "tomin";
        public const string ToMax = "tomax";
        public const string TcMin = "tcmin";
        public const string TcMax = "tcmax";
        public const string To = "to";
        public const string Tc = "tc";
        public const string No = "no";
        public const string CO2step = "co2step";

        /// <summary>
        /// Reference/CadFile URL
        /// </summary>
        public const string File = "f";

        /// <summary>
        /// Baffel Cut
        /// </summary>
        public const string BKC = "bkc";

        /// <summary>
        /// Key
        /// </summary>
        public const string Key = "k";
    }
}
