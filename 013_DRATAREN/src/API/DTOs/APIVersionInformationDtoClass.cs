/*
 * Data shapes for version information: a per-project-type version entry with download and zip
 * links and per-language strings, a four-part release number, and a static JSON file record. The
 * static import of VersionService supplies enProjectTypes for Type.
 */
using static API.Services.VersionService;

namespace API.DTOs
{
    public class VersionInformationDto
    {
        public enProjectTypes Type { get; set; }
        public string Version { get; set; } = string.Empty;
        public string Download { get; set; } = string.Empty;
        public LanguagesDto Languages { get; set; } = new LanguagesDto();
        public string NewVersion { get; set; } = string.Empty;
        public string ZipFileUrl { get; set; } = string.Empty;
        public string NewZipFileUrl { get; set; } = string.Empty;
    }
    
    /// <summary>
    /// Holds one string per language code, each defaulting to empty rather than null.
    /// </summary>
    public class LanguagesDto
    {
        public string DE { get; set; } = string.Empty;
        public string EN { get; set; } = string.Empty;
        public string FR { get; set; } = string.Empty;
        public string IT { get; set; } = string.Empty;
        public string ES { get; set; } = string.Empty;
        public string PT { get; set; } = string.Empty;
        public string RU { get; set; } = string.Empty;
        public string CN { get; set; } = string.Empty;
        public string JP { get; set; } = string.Empty;
        public string KO { get; set; } = string.Empty;
        public string VN { get; set; } = string.Empty;
    }

    /// <summary>
    /// A release number in four integer parts, each 0 until set.
    /// </summary>
    public class ReleaseVersion
    {
        public int Major { get; set; }
        public int Minor { get; set; }
        public int Patch { get; set; }
        public int Revision { get; set; }
    }

    /// <summary>
    /// Property names keep their lowercase and underscore spelling, such as pub_date, so under
    /// name-based binding they correspond to keys spelled the same way.
    /// </summary>
    public class StaticJsonFileDto
    {
        public string version { get; set; } = string.Empty;
        public string signature { get; set; } = string.Empty;
        public string pub_date { get; set; } = string.Empty;
        public string notes { get; set; } = string.Empty;
        public string url { get; set; } = string.Empty;
    }
}
