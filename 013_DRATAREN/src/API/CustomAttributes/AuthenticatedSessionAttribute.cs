/*
 * Authorization filter that rejects any request lacking an x-session-id header with a 401 JSON
 * body whose Error is "Unauthorized". It checks only that the header is present; it does not
 * validate the header's value.
 */
using System;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

namespace API.CustomAttributes
{
    public sealed class AuthenticatedSessionAttribute : Attribute, IAuthorizationFilter
    {
        public void OnAuthorization(AuthorizationFilterContext context)
        {
            if (context is not null)
            {
                var sessionIdPresent = context.HttpContext.Request.Headers["x-session-id"].Any();
                if (!sessionIdPresent)
                {
                    context.Result = new JsonResult(new
                    {
                        Error = "Unauthorized",
                    })
                    {
                        StatusCode = 401
                    };
                }
            }
        }
    }
}
