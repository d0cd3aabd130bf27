/*
 * Wraps the rest of the request pipeline and turns any thrown exception into a logged JSON
 * ApiSystemOutput body. An ErrorCodeException keeps its own code and message, while any other
 * exception is reported with the UnhandledError code and no message.
 */
using System.Text.Json;
using Tordalio.Selection.Platform.Abstractions.Operator;
using Domain.Exceptions;

namespace api.Middlewares;

public class ExceptionHandlerMiddleware
{
    private readonly RequestDelegate _next;
    private readonly ILogger<ExceptionHandlerMiddleware> _logger;
    

    public ExceptionHandlerMiddleware(RequestDelegate next, ILogger<ExceptionHandlerMiddleware> logger)
    {
        _next = next;
        _logger = logger;
    }

    public async Task InvokeAsync(HttpContext httpContext)
    {
        try
        {
            await _next(httpContext);
        }
        catch (ErrorCodeException ex)
        {
            _logger.LogError(ex, "ErrorCodeException");

            var response = new ApiSystemOutput()
            {
                result = ex.ErrorCode,
                o_Err = ex.ErrorMessage
            };
            
            await WriteResponseAsync(httpContext, response);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "UnhandledError");

            // The caught exception's details are only logged and never written to the client.
            var response = new ApiSystemOutput()
            {
                result = new UnhandledError("").ErrorCode
            };
            
            await WriteResponseAsync(httpContext, response);
        }
    }

    private static async Task WriteResponseAsync(HttpContext httpContext, ApiSystemOutput response)
    {
        // Uses default System.Text.Json options, so property names keep their declared casing,
        // such as result and o_Err.
        var serialized = JsonSerializer.Serialize(response);
        httpContext.Response.ContentType = "application/json";
        await httpContext.Response.WriteAsync(serialized);
    }
}
