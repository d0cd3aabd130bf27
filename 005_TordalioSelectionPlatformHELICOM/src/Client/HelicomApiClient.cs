using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.Extensions.Logging;

namespace Tordalio.Selection.Platform.HELICOM.Client
{
    /// <summary>
    /// Client to consume the direct HELICOM performance API.
    /// </summary>
    public class HelicomApiClient : IHelicomApiClient
    {
        /// <summary>
        /// Relative path, so it resolves against the HttpClient's BaseAddress; without one the post
        /// fails before any request is sent.
        /// </summary>
        private const string PerformancePath = "/api/v1/compressors/helicom/performance";

        // The request serializer relies on the explicit JSON names for
        // operatingPoint and semiEmpiricalParameters declared on the records.
        private static readonly JsonSerializerOptions RequestOptions = new()
        {
            PropertyNamingPolicy = null ,
        };

        // The response serializer follows the snake_case names defined
        // by the direct HELICOM API.
        private static readonly JsonSerializerOptions ResponseOptions = new()
        {
            PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower
        };

        // The log serializer is separate from the transport serializer
        // because indentation must not affect the JSON sent to the API.
        private static readonly JsonSerializerOptions LogOptions = new()
        {
            WriteIndented = true ,
            PropertyNamingPolicy = null ,
        };

        private readonly HttpClient _httpClient;
        private readonly ILogger<HelicomApiClient> _logger;

        public HelicomApiClient(
            HttpClient httpClient ,
            ILogger<HelicomApiClient> logger)
        {
            _httpClient = httpClient;
            _logger = logger;
        }

        /// <summary>
        /// Throws HttpRequestException on a non-success status and InvalidOperationException when
        /// the body deserializes to null; the request and the result are logged only when they are
        /// sent and returned.
        /// </summary>
        public async Task<HelicomPerformanceResponse> GetPerformanceAsync(
            HelicomPerformanceRequest request ,
            CancellationToken cancellationToken = default)
        {
            // Read once so the request log, both error messages and the response log all name the
            // same volume ratio.
            var volumeRatio = request.SemiEmpiricalParameters.rvIn;

            _logger.LogInformation(
                "HELICOM request (rvIn={VolumeRatio}):\n{Request}" ,
                volumeRatio ,
                JsonSerializer.Serialize( request , LogOptions ) );

            var response = await _httpClient.PostAsJsonAsync(
                PerformancePath ,
                request ,
                RequestOptions ,
                cancellationToken);

            if ( !response.IsSuccessStatusCode )
            {
                // The error body is read whole and put into the exception message unchanged.
                var message = await response.Content.ReadAsStringAsync( cancellationToken );

                throw new HttpRequestException(
                    $"HELICOM service returned {(int)response.StatusCode} {response.ReasonPhrase} for rvIn={volumeRatio}: {message}");
            }

            // The API returns snake_case. Our response records intentionally
            // use descriptive PascalCase, so deserialization must use an
            // explicit snake_case option or every property stays at its default.
            var result = await response.Content.ReadFromJsonAsync<HelicomPerformanceResponse>(
                ResponseOptions,
                cancellationToken);

            // A body of the literal JSON null gives null here; a JSON object with missing fields
            // still succeeds with zeros.
            if ( result == null )
            {
                throw new InvalidOperationException(
                    $"HELICOM service returned an empty performance response for rvIn={volumeRatio}.");
            }

            // Logged after the null check, so only deserialized results reach the response log.
            _logger.LogInformation(
                "HELICOM response (rvIn={VolumeRatio}):\n{Response}",
                volumeRatio ,
                JsonSerializer.Serialize( result , LogOptions ) );

            return result;
        }
    }
}
