/*
 * Shapes exchanged with the frontend for tabs, option fields and user permissions. TabDto takes
 * its id and name through its constructor and starts visible and enabled. OptionDto describes one
 * input by type, with label/value Option pairs for selects. OptionDataDto bundles options with
 * permissions, version, culture and decimal separator, and OptionsResponseDto carries a chosen
 * language and culture.
 */
using API.Enums;
using Tordalio;

namespace API.DTOs
{
    public class TabDto
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public bool Visible { get; set; } = true;

        public bool Enabled { get; set; } = true;

        public string? ToolTip {  get; set; }

        /// <summary>
        /// As the only constructor, it requires a deserializer to supply id and name by matching
        /// parameter names.
        /// </summary>
        public TabDto(string id, string name)
        {
            Id = id;
            Name = name;
        }
    }

    public class OptionDto
    {
        public string Label { get; set; }
        public string? Value { get; set; }
        public InputType Type { get; set; }
        public List<Option>? SelectOptions { get; set; }
        public string Id { get; set; }
    }

    public class UserPermissionsObjectDto
    {
        public bool Usergroup_Admin { get; set; }
        public bool Usergroup_OEM { get; set; }
        public bool Usergroup_BIM { get; set; }
        public bool Usergroup_ACP { get; set; }
        public bool Usergroup_SQD { get; set; }
        public bool Usergroup_Warr { get; set; }
    }

    public class OptionsWithPermissionsDto
    {
        public UserPermissionsObjectDto UserPermissions { get; set; }
        public List<OptionDto> Options { get; set; }
    }

    public class Option
    {
        public string Label { get; set; }
        public string Value { get; set; }
    }

    public class OptionDataDto
    {
        public List<OptionDto> Options { get; set; }

        /// <summary>
        /// Defaults to an object with every group flag false, so it is non-null unless explicitly
        /// set to null.
        /// </summary>
        public UserPermissionsObjectDto? UserPermissions { get; set; } = new UserPermissionsObjectDto();

        public string Version { get; set; }

        public string Culture { get; set; }

        public string DecimalSeparatorChar { get; set; }
    }
    public class OptionsResponseDto
    {
        public string? Language { get; set; }
        public string? Culture { get; set; }
    }
}
