/*
 * Option-form types. Each OptionDto is one field with label, value, input type, id, and an
 * optional list of label/value choices. UserPermissionsObjectDto holds one flag per user group,
 * and OptionsWithPermissionsDto pairs an option list with those flags.
 */
using Tordalio;

namespace DRATAREN.DTOs
{
    public class OptionDto
    {
        public string? Label { get; set; }
        public string? Value { get; set; }
        public InputType Type { get; set; }
        /// <summary>
        /// Null when the field offers no choice list; each entry is an Option with a label and a
        /// value.
        /// </summary>
        public List<Option>? SelectOptions { get; set; }
        public string? Id { get; set; }
    }

    public class UserPermissionsObjectDto
    {
        public bool Usergroup_Admin { get; set; }
        public bool Usergroup_OEM { get; set; }
        public bool Usergroup_BIM { get; set; }
        public bool Usergroup_ACP { get; set; }
        public bool Usergroup_SQD { get; set; }
        public bool Usergroup_Warr { get; set; }
        public bool Usergroup_Tester { get; set; }
    }

    public class OptionsWithPermissionsDto
    {
        public List<OptionDto>? Options { get; set; }
        public UserPermissionsObjectDto? UserPermissions { get; set; }
    }

    public class Option
    {
        public string? Label { get; set; }
        public string? Value { get; set; }
    }
}
