/*
 * Four-part version number: major, minor, patch and revision.
 */
namespace DRATAREN.DTOs;

public class ReleaseVersion
{
    public int Major { get; set; }

    public int Minor { get; set; }

    public int Patch { get; set; }

    public int Revision { get; set; }
}
