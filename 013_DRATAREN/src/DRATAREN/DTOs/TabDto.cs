/*
 * Describes one UI tab by id and name with an optional tooltip. The constructor requires id and
 * name, and a tab starts visible and enabled.
 */
namespace DRATAREN.DTOs
{
    public class TabDto
    {
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;

        public TabDto(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; set; }
        public string Name { get; set; }
        public string? ToolTip { get; set; }

    }
}
