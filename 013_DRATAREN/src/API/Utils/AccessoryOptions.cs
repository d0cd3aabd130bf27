/*
 * String constants that are prefixes for accessory option control names.
 */
namespace API.Utils
{
    public static class AccessoryOptions
    {
        public const string DropDownList = "ddlAccOpt";
        public const string CheckBox = "cbAccOpt";
    }
}
