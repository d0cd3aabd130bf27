/*
 * Wraps the rest of the pipeline so that any unhandled exception is sent to Application Insights
 * and answered with a 500 status and a fixed JSON error message.
 */
using Microsoft.ApplicationInsights;
using System.Text.Json;

namespace DRATAREN.Utils;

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
			await _next(context);
		}
		catch (Exception exception)
		{
			_telemetryClient.TrackException(exception);
			await HandleExceptionAsync(context, exception);
		}
	}

	private static Task HandleExceptionAsync(HttpContext context, Exception exception)
	{
		// The client gets only the generic message; the exception details go to telemetry alone.
		ErrorDto<string> error = new("An unexpected error occurred.");
		var result = JsonSerializer.Serialize(error);
		context.Response.ContentType = "application/json";
		context.Response.StatusCode = StatusCodes.Status500InternalServerError;
		return context.Response.WriteAsync(result);
	}
}
