namespace DRATAREN.Utils
{
    /// <summary>
    /// Text values for the option input types; DropDownList is stored as "Select".
    /// </summary>
    public static class AccessoryOptionConstants
    {
        /// <summary>
        /// Option type for dropdown list
        /// </summary>
        public const string DropDownList = "Select";

        /// <summary>
        /// Option type for checkbox
        /// </summary>
        public const string CheckBox = "CheckBox";
    }
}
