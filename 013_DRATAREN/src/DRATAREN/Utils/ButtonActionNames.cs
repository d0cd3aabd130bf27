/*
 * Button action identifiers; the value of each constant is identical to its name, e.g. ECO is
 * "ECO", so every string equals nameof of its constant, yet renaming a constant does not change
 * the string it carries.
 */
namespace DRATAREN.Utils
{
    public static class ButtonActionNames
    {
        public const string TempUseSuperheat = "TempUseSuperheat";

        public const string DTVerfl = "DTVerfl";

        public const string AddCool = "AddCool";

        public const string ComprType = "ComprType";

        public const string CalcMethod = "CalcMethod";

        public const string Cr2PowerControl = "Cr2PowerControl";

        public const string VaripackPowerControl = "VaripackPowerControl";

        public const string MotorFrequenceCircleMode = "MotorFrequenceCircleMode";

        public const string OpMode = "OpMode";

        public const string Refrigerant = "Refrigerant";

        public const string ECO = "ECO";

        /// <summary>
        /// The only value in this set that contains an underscore.
        /// </summary>
        public const string OpPointsMatrix_Hdln = "OpPointsMatrix_Hdln";

        public const string Series = "Series";

        public const string Economizer = "Economizer";

        public const string TempMaxDischrg = "TempMaxDischrg";
    }
}
