/*
 * Describes a release: version and download, per-language strings, project type, and the current
 * and new version with zip and exe file URLs. Every string defaults to empty and Languages to a
 * new LanguagesDto, so none serialize as null.
 */
namespace DRATAREN.DTOs;

public class VersionInformationDto
{
    public string Version { get; set; } = string.Empty;
    public string Download { get; set; } = string.Empty;
    public LanguagesDto Languages { get; set; } = new();
    public enProjectTypes Type { get; set; }
    public string NewVersion { get; set; } = string.Empty;
    public string ZipFileUrl { get; set; } = string.Empty;
    public string NewZipFileUrl { get; set; } = string.Empty;
    public string ExeFileUrl { get; set; } = string.Empty;
    public string NewExeFileUrl { get; set; } = string.Empty;
}

/// <summary>
/// Holds one string per language code, eleven in all, each empty by default.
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
