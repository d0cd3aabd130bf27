/*
 * Authorization filter that answers with a 401 JSON error when the request carries no x-session-id
 * header.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

namespace DRATAREN.CustomAttributes
{
    /// <summary>
    /// Ensures that the request has a valid session-id header. Otherwise responds with 401-Unauthorized.
    /// </summary>
    public sealed class AuthenticatedSessionAttribute : Attribute, IAuthorizationFilter
    {
        public void OnAuthorization(AuthorizationFilterContext? context)
        {
            if (context != null)
            {
                // At least one value in the x-session-id header is all that is checked here.
                bool hasValidSessionId = context.HttpContext.Request.Headers["x-session-id"].Any();

                if (!hasValidSessionId)
                {
                    // Setting Result stops the pipeline, so the action never runs.
                    context.Result = new JsonResult(new
                    {
                        Error = "Unauthorized"
                    })
                    {
                        StatusCode = 401
                    };
                }
            }
        }
    }
}
