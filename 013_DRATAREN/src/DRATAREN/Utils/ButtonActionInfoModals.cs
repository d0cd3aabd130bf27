/*
 * Keys for informational modals; every value is the prefix "info_" plus a suffix, and several
 * suffixes differ from their constant names, so match on the value and do not derive it from the
 * name.
 */
namespace DRATAREN.Utils
{
    public static class ButtonActionInfoModals
    {
        /// <summary>
        /// The value drops the Temp prefix and reads UsefSuperh, not the constant name.
        /// </summary>
        public const string TempUsefSuperh = "info_UsefSuperh";

        public const string DTVerfl = "info_DTVerfl";

        /// <summary>
        /// Three variants of one topic, told apart only by the suffix _HS, _CS or _OS; the ECO
        /// group below adds a fourth variant, _ESC.
        /// </summary>
        public const string AddCool_HS = "info_AddCool_HS";
        public const string AddCool_CS = "info_AddCool_CS";
        public const string AddCool_OS = "info_AddCool_OS";

        public const string ORBITRefrigerants = "info_ORBITRefrigerants";

        #region CalcMethods
        public const string CalcMethod_PAR = "info_CalcMethod_PAR";

        public const string CalcMethod_EER = "info_CalcMethod_EER";

        public const string CalcMethod_SEPR = "info_CalcMethod_SEPR";
        #endregion CalcMethods

        #region Cr2ProdTypes
        public const string CRII = "info_CRII";
        public const string VARIPACK = "info_VARIPACK";
        #endregion Cr2ProdTypes

        public const string RI = "info_RI";

        /// <summary>
        /// C# identifiers cannot contain hyphens, so the name uses an underscore where the value
        /// has a hyphen; the two constants below follow the same pattern.
        /// </summary>
        public const string R448A_R513A = "info_R448A-R513A";

        public const string CS_R450A_R1234ze = "info_CS_R450A-R1234ze";

        public const string SHK_R448A_R449A = "info_SHK_R448A-R449A";

        #region ECO
        public const string ECO_HS = "info_ECO_HS";
        public const string ECO_CS = "info_ECO_CS";
        public const string ECO_OS = "info_ECO_OS";
        public const string ECO_ESC = "info_ECO_ESC";
        #endregion

        #region OpPointMatrixHdln

        public const string OpPointMatrix_PAR = "info_OpPointMatrix_PAR";
        public const string OpPointMatrix_EER = "info_OpPointMatrix_EER";
        public const string OpPointMatrix_SEPR = "info_OpPointMatrix_SEPR";
        #endregion

        public const string ORBITfamily = "info_ORBITfamily";

        /// <summary>
        /// From here on the values are mostly lower-cased after their first letter, e.g. info_Maxdp
        /// for MaxDp and info_dpshellrange for DpShellRange.
        /// </summary>
        public const string MaxDp = "info_Maxdp";

        public const string MaxHEXDp = "info_MaxHEXdp";

        public const string ShellSize = "info_Shellsize";

        public const string TubeLength = "info_Tubelength";

        public const string BaffleOpt = "info_Baffleopt";

        public const string TeDewRange = "info_TedewRange";

        public const string DpShellRange = "info_dpshellrange";

        public const string FastDelTimeOnly = "info_fastdeltimeonly";
    }
}
