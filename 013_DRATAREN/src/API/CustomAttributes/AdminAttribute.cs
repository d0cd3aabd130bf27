/*
 * Async authorization filter that lets a request through only when the session user has the admin
 * group flag. Otherwise it short-circuits with a 401 and a JSON body whose Error is
 * "Unauthorized". The session service is resolved from the request's scoped services, because
 * attribute instances get no constructor injection.
 */
using System;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using API.IServices;
using Microsoft.Extensions.DependencyInjection;

namespace API.CustomAttributes
{
    public sealed class AdminAttribute : Attribute, IAsyncAuthorizationFilter
    {
        public async Task OnAuthorizationAsync(AuthorizationFilterContext context)
        {
            if (context is not null)
            {
                var scopedServices = context.HttpContext.RequestServices;
                var sessionservice = scopedServices.GetRequiredService<ISessionService>();
                var userData = await sessionservice.GetUserFromSessionAsync();
                var isAdmin = userData.Usergroup_Admin;

                if (!isAdmin)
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
