/*
 * One downloadable CAD file entry with its links, naming and format details; Is3D is its only
 * non-nullable field.
 */
namespace API.DTOs
{
    public class CadDownloadLinksDto
    {
        public bool Is3D { get; set; }
        public string? Id { get; set; }
        public string? Fname { get; set; }
        public string ?Link { get; set; }
        public string? Types { get; set; }
        public string? Note { get; set; }
        public string? LegLink { get; set; }
        public string? CadFormat { get; set; }
    }
}
