/*
 * Adds a required "x-session-id" header parameter, with a freshly generated GUID as its example
 * value, to each OpenAPI operation that Swashbuckle passes to this filter.
 */
using Microsoft.OpenApi.Any;
using Microsoft.OpenApi.Models;
using Swashbuckle.AspNetCore.SwaggerGen;

namespace API.Utils
{
    public class AddRequiredHeaderParameter : IOperationFilter
    {
        public void Apply(OpenApiOperation operation, OperationFilterContext context)
        {
            // Operations declared without parameters can arrive with a null list, so a new list
            // holding just the header is created; otherwise the header is appended after the
            // existing parameters.
            if (operation.Parameters == null)
            {
                operation.Parameters = new List<OpenApiParameter>
                {
                    new OpenApiParameter
                    {
                        Name = "x-session-id",
                        In = ParameterLocation.Header,
                        Description = "Enter a session-id",
                        Required = true, // set to false if this is optional
                        Example = new OpenApiString(Guid.NewGuid().ToString())
                    }
                };
            }
            else
            {
                // Guid.NewGuid runs each time an operation is processed, so each operation shows
                // its own example value.
                operation.Parameters.Add(new OpenApiParameter
                {
                    Name = "x-session-id",
                    In = ParameterLocation.Header,
                    Description = "Enter a session-id",
                    Required = true, // set to false if this is optional
                    Example = new OpenApiString(Guid.NewGuid().ToString())
                });
            }
        }
    }
}
