/*
 * Data carriers for accessory inputs: AccessoryInputDto holds one input's id, label, type, untyped
 * value, visible and enabled flags and its text/value choices, and UpdatedAccessoryInputDto pairs
 * such an input with a string-keyed dictionary.
 */
using System.Collections.Generic;

namespace API.DTOs
{
    public class UpdatedAccessoryInputDto
    {
        public Dictionary<string,object> fetchBodyType;
        public AccessoryInputDto accessoryInputDto;
    }
    public class AccessoryInputDto
    {
        public string Id { get; set; }
        public string Text { get; set; }
        public string Type { get; set; }
        public object Value { get; set; }
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public List<AccessorySelectItem> Items { get; set; } = new List<AccessorySelectItem>();
    }
    public class AccessorySelectItem
    {
        public string Text { get; set; }
        public string Value { get; set; }
    }
}
