/*
 * Swagger operation filter that adds a required header parameter named x-session-id to every
 * operation it is applied to, first creating the parameter list when it is null, with a new random
 * GUID as the example value.
 */
using System;
using System.Collections.Generic;
using Microsoft.OpenApi.Models;
using Swashbuckle.AspNetCore.SwaggerGen;

namespace DRATAREN.Filters;

public class AddRequiredHeaderParameter: IOperationFilter
{
    public void Apply(OpenApiOperation operation, OperationFilterContext context)
    {
        if (operation.Parameters == null)
        {
            operation.Parameters = new List<OpenApiParameter>();
        }

        operation.Parameters.Add(new OpenApiParameter
        {
            Name = "x-session-id",
            In = ParameterLocation.Header,
            Description = "Enter a session-id",
            Required = true,
            Example = new Microsoft.OpenApi.Any.OpenApiString(Guid.NewGuid().ToString())
        });
    }
}
