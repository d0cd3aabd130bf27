/*
 * Adds user resolution and accessory-update tracking on top of the base session service, and
 * passes generic get, set and remove calls straight through to it. GetUserFromSessionAsync starts
 * from the cached "User" entry. It rebuilds the user from claims through the permissions service
 * only for main-window requests whose claimed id differs from the cached one, and it does not
 * store the rebuilt user. MergeCachedUpdatesAsync keeps an ordered list of key/value updates under
 * "AccessoryUpdates", where a key that is sent again moves to the end. SaveCalcIOAsync writes
 * calculation input and output as two separate entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using API.DTOs;
using API.IServices;
using API.Utils;
using Tordalio;
using Microsoft.AspNetCore.Http;

namespace API.Services
{
    public class SessionService : ISessionService
    {
        private readonly IHttpContextAccessor _httpContextAccessor;
        private readonly IUserPermissionsService _userPermissionsService;
        private readonly IBaseSessionService _baseSessionService;
        
        public SessionService(IHttpContextAccessor httpContextAccessor, 
            IUserPermissionsService userPermissionsService, IBaseSessionService baseSessionService)
        {
            _httpContextAccessor = httpContextAccessor;
            _userPermissionsService = userPermissionsService;
            _baseSessionService = baseSessionService;
        }

        public async Task<UserData> GetUserFromSessionAsync()
        {
            var identity = _httpContextAccessor.HttpContext?.User.Identities.FirstOrDefault();

            var email = identity?.Claims
                .FirstOrDefault(x => x.Type == "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/emailaddress")?.Value;
            var id = identity?.Claims
                .FirstOrDefault(c => c.Type == "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/nameidentifier")?.Value;
            // A missing or malformed id leaves userId as Guid.Empty, which the check below treats
            // as no known user.
            Guid.TryParse(id, out var userId);

            // Only the header's presence counts; its value is not read.
            var isMainWindow = _httpContextAccessor.HttpContext?.Request.Headers
                .Any(x => x.Key == "x-main-window") == true;

            // A missing entry becomes a placeholder with Guid.Empty, so any real claimed id
            // differs from it.
            var user = await GetSessionDataAsync<UserData>("User") ??
                       new UserData(Guid.Empty);

            // Example: the cache holds Guid.Empty, the claim parses to id G and the x-main-window
            // header is present, so the user is rebuilt for G. Without the header, the cached user
            // is returned even if it belongs to someone else.
            if (user.UserID != userId && userId != Guid.Empty && isMainWindow)
            {
                user = new UserData(userId);
                user = await _userPermissionsService.GetTordalioUser(email, identity?.Name, false, user);
                // Return the original Guid because permission service override
                user.UserID = userId;
            }

            return user;
        }

        public async Task<List<KeyValuePair<string, object>>> GetAccessoryUpdatesAsync()
        {
            var updates = await GetSessionDataAsync<List<KeyValuePair<string, object>>>("AccessoryUpdates");
            // Returning an empty list instead of null lets MergeCachedUpdatesAsync call FindIndex
            // and Add without null checks.
            return updates ?? new List<KeyValuePair<string, object>>();
        }
        
        /// <summary>
        /// Passes through base session service
        /// </summary>
        public Task<T> GetSessionDataAsync<T>(string sessionKey) where T: class
        {
            return _baseSessionService.GetSessionDataAsync<T>(sessionKey);
        }

        /// <summary>
        /// Passes through base session service
        /// </summary>
        public Task SetSessionDataAsync<T>(string sessionKey, T data) where T: class
        {
            return _baseSessionService.SetSessionDataAsync(sessionKey, data);
        }

        /// <summary>
        /// Passes through base session service
        /// </summary>
        public Task RemoveSessionDataAsync(string sessionKey)
        {
            return _baseSessionService.RemoveSessionDataAsync(sessionKey);
        }
        
        /// <summary>
        /// Passes through base session service
        /// </summary>
        public Task RemoveAllSessionDataAsync()
        {
            return _baseSessionService.RemoveAllSessionDataAsync();
        }
        
        /// <summary>
        /// Updating maintained list of updated accessories, separate method provides reset logic (restorative)
        /// </summary>
        /// <param name="persistInCache">Whether to persist data in cache or just receive them (override cache)</param>
        public async Task<List<KeyValuePair<string, object>>> MergeCachedUpdatesAsync(UpdatedAccessoryInputDto payload, bool persistInCache = true)
        {
            var updates = await GetAccessoryUpdatesAsync();

            // When fetchBodyType is set, accessoryInputDto is ignored entirely.
            if (payload.fetchBodyType != null)
            {
                foreach (var item in payload.fetchBodyType)
                {
                    // Remove if present; this will effectively move item to the end of collection
                    // If it was not previously preset, the line has no effect
                    var index = updates.FindIndex(x => x.Key == item.Key);
                    if (index > -1)
                        updates.RemoveAt(index);

                    // Example: with [A, B, C] and an incoming B, the list becomes [A, C, B]
                    // holding B's new value.
                    updates.Add(new KeyValuePair<string, object>(item.Key, item.Value));
                }
            }
            else if (payload.accessoryInputDto != null)
            {
                // The lookup runs even when Id is null. It then removes an existing null-keyed
                // entry, and the check below adds nothing.
                var index = updates.FindIndex(x => x.Key == payload.accessoryInputDto.Id);
                if (index > -1)
                    updates.RemoveAt(index);

                if (payload.accessoryInputDto.Id != null)
                    updates.Add(new KeyValuePair<string, object>(payload.accessoryInputDto.Id, payload.accessoryInputDto));
            }

            // When this is false the merged list is returned but the cached list is left
            // unchanged.
            if (persistInCache)
            {
                await SetSessionDataAsync("AccessoryUpdates", updates);    
            }
            
            return updates;
        }

        /// <summary>
        /// Save calculation input and output
        /// </summary>
        public async Task SaveCalcIOAsync(CalculationBase calc)
        {
            // The two writes are separate cache entries, each with its own sliding expiration, so
            // one can exist without the other.
            await SetSessionDataAsync("CalcInput", calc.Input);
            await SetSessionDataAsync("CalcOutput", calc.Output);
        }
    }
}
