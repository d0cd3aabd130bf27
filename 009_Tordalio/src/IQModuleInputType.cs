/*
 * Short string codes that tag module inputs as checkbox, dropdown or title.
 */
namespace Tordalio
{
    public static class IQModuleInputType
    {
        public const string Checkbox = "cb";
        public const string Dropdown = "dd";
        public const string Title = "tt";
    }
}
