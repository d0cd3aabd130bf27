/*
 * Middleware that runs the rest of the request pipeline. When anything downstream throws, it
 * records the exception in Application Insights and answers with a fixed JSON error body and
 * status 500.
 */
using Microsoft.ApplicationInsights;
using Microsoft.AspNetCore.Http;

namespace API.Utils
{
    using System.Text.Json;

    public class ExceptionMiddleware
    {
        private readonly RequestDelegate _next;
        private readonly TelemetryClient _telemetryClient;

        public ExceptionMiddleware(RequestDelegate next, TelemetryClient telemetryClient)
        {
            _next = next;
            _telemetryClient = telemetryClient;
        }

        public async Task Invoke(HttpContext context)
        {
            try
            {
                // Catches any exception from later middleware or the endpoint, so it only covers
                // components registered after it.
                await _next(context);
            }
            catch (Exception ex)
            {
                // Tracked before the response is written, so the exception is recorded even if
                // writing the error body fails.
                this._telemetryClient.TrackException(ex);
                await HandleExceptionAsync(context, ex);
            }
        }

        /// <summary>
        /// Sends a generic error message to the client with status 500; the exception itself only
        /// goes to Application Insights.
        /// </summary>
        private static Task HandleExceptionAsync(HttpContext context, Exception exception)
        {
            // Serialized with default options, so property names follow the DTO as declared.
            HttpResponseDTO<string> reponseObject = new HttpResponseDTO<string>("An unexpected error occurred.");
            string result = JsonSerializer.Serialize(reponseObject);
          
            context.Response.ContentType = "application/json";
            context.Response.StatusCode = 500; //Internal server error
            return context.Response.WriteAsync(result);
        }
    }
}
