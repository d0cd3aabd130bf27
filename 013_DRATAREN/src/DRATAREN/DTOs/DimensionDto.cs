/*
 * Carries data for the dimensions view: an input element, an image, a download title, and a table
 * whose rows are lists of cells. Each cell is a string-to-string map. It also holds table headers,
 * CAD link headers and links, legend text and drawing legend lines.
 */
namespace DRATAREN.DTOs
{
    public class DimensionDto
    {
        public InputElementsDto InputElement { get; set; }
        public string DimensionsImg { get; set; }
        public string DownloadTitle { get; set; }

        public List<List<Dictionary<string, string>>> DimTable { get; set; }
        public List<string> TablesHeaders { get; set; }

        /// <summary>
        /// These lists start empty, so they serialize as empty arrays, while DimTable and
        /// TablesHeaders stay null until set.
        /// </summary>
        public List<string> CADDownloadLinksHeaders { get; set; } = new List<string>();
        public List<CadDownloadLinksDto> CADDownloadLinks { get; set; } = new List<CadDownloadLinksDto>();
        public string DimensionsLegendText { get; set; }
        public List<string> DrawLegend { get; set; } = new List<string>();
    }

    /// <summary>
    /// One CAD download entry: 3D flag, id, file name, link, types, note, a further link and CAD
    /// format.
    /// </summary>
    public class CadDownloadLinksDto
    {
        public bool Is3D { get; set; }
        public string Id { get; set; }
        public string Fname { get; set; }
        public string Link { get; set; }
        public string Types { get; set; }
        public string Note { get; set; }
        public string LegLink { get; set; }
        public string CadFormat { get; set; }
    }
}
