using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.DependencyInjection;
using Tordalio;
using DRATAREN.IServices;

namespace DRATAREN.CustomAttributes
{
    /// <summary>
    /// Ensures that the request has a valid session-id header and the user has admin access rights. Otherwise responds with 401-Unauthorized.
    /// </summary>
    public sealed class AdminAttribute : Attribute, IAsyncAuthorizationFilter
    {
        /// <summary>
        /// Resolves the session service per request, because attributes cannot take constructor
        /// injection.
        /// </summary>
        public async Task OnAuthorizationAsync(AuthorizationFilterContext? context)
        {
            if (context != null)
            {
                var services = context.HttpContext.RequestServices;
                var sessionService = services.GetRequiredService<ISessionService>();

                UserData userData = await sessionService.GetUserFromSessionAsync();

                // Any user without the admin flag gets 401; the action is skipped because
                // context.Result is set.
                if (!userData.Usergroup_Admin)
                {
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
