/*
 * Describes a project entry: text, numeric value, date and module name, all optional.
 */
namespace DRATAREN.DTOs
{
    public class ProjectInformationDto
    {
        public string? Text { get; set; }
        public int? Value { get; set; }
        public DateTime? Date { get; set; }
        public string?  Module { get; set; }
    }
}
