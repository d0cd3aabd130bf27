/*
 * Builds absolute API URLs from the scheme and host of the current request, using the accessor
 * stored by Configure. Before Configure is called, every property returns an empty string.
 */
namespace API.Utils
{
    public static class UrlHelper
    {
        private static IHttpContextAccessor? _httpContextAccessor;

        public static void Configure(IHttpContextAccessor httpContextAccessor)
        {
            _httpContextAccessor = httpContextAccessor;
        }

        public static string BaseUrl => _httpContextAccessor != null ?  $"{_httpContextAccessor?.HttpContext?.Request.Scheme}://{_httpContextAccessor?.HttpContext?.Request.Host.Value}/" : string.Empty;

        public static string BaseApiUrl => _httpContextAccessor != null ?  BaseUrl + "api/v1/" : string.Empty;

        public static string DownloadUrl => _httpContextAccessor != null ? BaseApiUrl + "Download" : string.Empty;

        public static string DiagramUrl => _httpContextAccessor != null ? BaseApiUrl + "Diagram/" : string.Empty;

        public static string LimitUrl => _httpContextAccessor != null ? BaseApiUrl + "Diagram/Limit" : string.Empty;

        public static string SchemaUrl => _httpContextAccessor != null ? BaseApiUrl + "Diagram/Schema" : string.Empty;

        public static string LimitsLegend => _httpContextAccessor != null ? BaseApiUrl + "Diagram/LimitsLegend/" : string.Empty;
    }
}
