/*
 * Sets the current culture for a request from the "UserCulture" value in its session, but only
 * when the request carries an x-session-id header; requests without the header pass through
 * unchanged.
 */
using System.Globalization;
using DRATAREN.IServices;

namespace DRATAREN.Utils
{
    public class CultureMiddleware
    {
        private readonly RequestDelegate _next;

        public CultureMiddleware(RequestDelegate next)
        {
            _next = next;
        }

        /// <summary>
        /// The session service is resolved per request through the InvokeAsync parameters, because
        /// the middleware itself is constructed once.
        /// </summary>
        public async Task InvokeAsync(HttpContext context, ISessionService sessionService)
        {
            if(!context.Request.Headers["x-session-id"].Any())
            {
                await _next(context);
                return;
            }
            var language = await sessionService.GetSessionDataAsync<string>("UserCulture");
            
            // The culture is replaced only when it differs; an unknown culture name throws, and
            // the exception middleware earlier in the pipeline turns that into a 500 response.
            if (!string.IsNullOrEmpty(language) && CultureInfo.CurrentCulture.ToString() != language)
            {
                CultureInfo newCultureInfo = new CultureInfo(language);
                CultureInfo.CurrentCulture = newCultureInfo;
                CultureInfo.CurrentUICulture = newCultureInfo;
            }

            await _next(context);
        }
    }
}
