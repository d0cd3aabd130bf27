/*
 * Builds absolute endpoint URLs from the scheme and host of the current request. Configure must
 * store an IHttpContextAccessor first; until then, every property returns an empty string.
 */
using Microsoft.AspNetCore.Http;

namespace DRATAREN.Utils;

public static class UrlHelper
{
    private static IHttpContextAccessor _httpContextAccessor;

    public static void Configure(IHttpContextAccessor httpContextAccessor)
    {
        _httpContextAccessor = httpContextAccessor;
    }

    public static string BaseUrl
    {
        get
        {
            if (_httpContextAccessor == null)
            {
                return string.Empty;
            }

            return _httpContextAccessor?.HttpContext?.Request.Scheme + "://" + _httpContextAccessor?.HttpContext?.Request.Host.Value + "/";
        }
    }

    /// <summary>
    /// Each derived URL is built on BaseUrl plus "api/v1/". DiagramUrl and LimitsLegend end with a
    /// slash so a further segment can be appended; the others do not.
    /// </summary>
    public static string BaseApiUrl => _httpContextAccessor != null ? (BaseUrl + "api/v1/") : string.Empty;

    public static string DownloadUrl => _httpContextAccessor != null ? (BaseApiUrl + "Download") : string.Empty;

    public static string DiagramUrl => _httpContextAccessor != null ? BaseApiUrl + "Diagram/" : string.Empty;

    public static string LimitUrl => _httpContextAccessor != null ? BaseApiUrl + "Diagram/Limit" : string.Empty;

    public static string SchemaUrl => _httpContextAccessor != null ? BaseApiUrl + "Diagram/Schema" : string.Empty;

    public static string LimitsLegend => _httpContextAccessor != null ? BaseApiUrl + "Diagram/LimitsLegend/" : string.Empty;
}
