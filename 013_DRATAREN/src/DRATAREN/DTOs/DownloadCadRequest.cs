/*
 * Request body carrying the URL of a CAD file to download, empty by default.
 */
namespace DRATAREN.DTOs
{
    public class DownloadCadRequest
    {
        public string FileUrl { get; set; } = string.Empty;
    }
}
