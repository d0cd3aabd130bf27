/*
 * Tab identifiers held as lower camelCase strings that mostly repeat their member names.
 */
namespace Tordalio
{
    public static class TabConstants
    {
        public const string Results = "results";
        /// <summary>
        /// Limit is singular but holds "limits", so any comparison sees the plural value, not the
        /// name.
        /// </summary>
        public const string Limit= "limits";
        public const string TechData = "techData";
        public const string Dimensions = "dimensions";
        public const string Accessories = "accessories";
        public const string Information = "information";
        public const string Documentation = "documentation";
    }
}
