/*
 * Describes one input control for a client: an id, display text, a type string, an untyped Value,
 * visible and enabled flags (both true by default), and text/value options for select-type inputs.
 */
using Microsoft.AspNetCore.Mvc;

namespace DRATAREN.DTOs
{
    public class AccessoryInputDto
    {
        public string Id { get; set; }

        public string Text { get; set; }

        public string Type { get; set; }

        public object Value { get; set; }

        public bool Visible { get; set; } = true;

        public bool Enabled { get; set; } = true;

        /// <summary>
        /// Starts as an empty list, so options can be added without a null check.
        /// </summary>
        public List<AccessorySelectItem> Items { get; set; } = new List<AccessorySelectItem>();
    }

    public class AccessorySelectItem
    {
        public string Text { get; set; }

        public string Value { get; set; }
    }
}
