/*
 * Holds version, signature, publication date, notes and URL strings, each starting empty. The
 * lower-case names, including pub_date, are the keys that default serialization emits.
 */
namespace DRATAREN.DTOs;

public class StaticJsonFileDto
{
    public string version { get; set; } = string.Empty;
    public string signature { get; set; } = string.Empty;
    public string pub_date { get; set; } = string.Empty;
    public string notes { get; set; }= string.Empty;
    public string url { get; set;}= string.Empty;
}
