/*
 * Authorization filter that blocks HELICOM-module requests from users without the tester flag. A
 * request counts as HELICOM when the "mod" query value parses, ignoring case, to
 * enModulID.HELICOM. Failing that, it counts when the session's stored "CalcInput" has that module
 * id. Only for such requests is the user loaded; a 401 JSON error is set if EnableTester is false.
 * All other requests pass through untouched.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.DependencyInjection;
using Tordalio;
using System;
using System.Threading.Tasks;
using DRATAREN.IServices;

namespace DRATAREN.CustomAttributes
{
    public sealed class HelicomAccessAttribute : Attribute, IAsyncAuthorizationFilter
    {
        public async Task OnAuthorizationAsync(AuthorizationFilterContext? context)
        {
            if (context != null)
            {
                var services = context.HttpContext.RequestServices;
                var sessionService = services.GetRequiredService<ISessionService>();

                bool helicomCalc = false;
                string modQuery = context.HttpContext.Request.Query["mod"].FirstOrDefault();

                if (!string.IsNullOrEmpty(modQuery))
                {
                    enModulID modulId;
                    // Parsing ignores case, so "helicom" matches; an unparseable value leaves the
                    // flag false and falls through to the session check.
                    if (Enum.TryParse(modQuery, true, out modulId))
                    {
                        helicomCalc = modulId == enModulID.HELICOM;
                    }
                }

                if (!helicomCalc)
                {
                    // A missing session input counts as not HELICOM.
                    var calcInput = await sessionService.GetSessionDataAsync<CalculationInput>("CalcInput");
                    if (calcInput != null && calcInput.ModulID == enModulID.HELICOM)
                    {
                        helicomCalc = true;
                    }
                }

                if (helicomCalc)
                {
                    UserData userData = await sessionService.GetUserFromSessionAsync();

                    if (!userData.EnableTester)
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
}
