/*
 * Applies a culture stored in the caller's session options before each action runs. Only requests
 * that carry an "x-session-id" header trigger a session lookup. When the session user has a
 * non-empty culture string that differs from the current culture, CultureInfo.CurrentCulture is
 * replaced. The action then runs through next().
 */
using API.IServices;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using System.Globalization;
using API.Utils;

namespace API.ActionFilters
{    
    public class CultureActionFilterAttribute : ActionFilterAttribute
    {
        private readonly IHttpContextAccessor _httpContextAccessor;
        private readonly ISessionService _sessionService;

        public CultureActionFilterAttribute(IHttpContextAccessor httpContextAccessor, ISessionService sessionService)
        {
            _httpContextAccessor = httpContextAccessor;
            _sessionService = sessionService;
        }

        public override async Task OnActionExecutionAsync(ActionExecutingContext context,
                                                   ActionExecutionDelegate next)
        {

            // Requests with no HttpContext or no session header skip the lookup and keep the
            // current culture.
            if (_httpContextAccessor.HttpContext != null && _httpContextAccessor.HttpContext.Request.Headers["x-session-id"].Any())
            {
                var o = await _sessionService.GetUserFromSessionAsync();
                if (o is not null)
                {
                    string culture = o.Options.Culture;                                                
                    SetCulture(culture);
                }
            }
            // The culture is set before awaiting next, so the action and its result run under it.
            await next();            
        }

        private static void SetCulture(string culture)
        {
            if (!string.IsNullOrEmpty(culture))
            {                
                // The comparison uses the culture name string, so an identical name skips the
                // conversion through GetCulture.
                if (CultureInfo.CurrentCulture.ToString() !=  culture)
                {
                    CultureInfo.CurrentCulture = culture.GetCulture();
                }
            }
        }
    }
}
