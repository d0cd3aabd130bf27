/*
 * Stores per-session values in the injected IDistributedCache as JSON strings, using the shared
 * custom serializer options for both reading and writing so a value read back matches how it was
 * written. Each entry key is the session id from the current HTTP context, an underscore and the
 * logical key name, so each session's values sit under their own keys. Clearing everything walks
 * the public fields of SessionKeys, so only keys named after those fields are removed.
 */
using DRATAREN.IServices;
using DRATAREN.Utils;
using static DRATAREN.Utils.Helpers;
using Microsoft.Extensions.Caching.Distributed;
using System.Text.Json;

namespace DRATAREN.Services
{
    public class RedisService : IBaseSessionService
    {
        private readonly IDistributedCache _distributedCache;
        private readonly IHttpContextAccessor _httpContextAccessor;

        public RedisService(IDistributedCache distributedCache, IHttpContextAccessor httpContextAccessor)
        {
            _distributedCache = distributedCache;
            _httpContextAccessor = httpContextAccessor;
        }

        public async Task<T?> GetSessionDataAsync<T>(string sessionKey) where T : class
        {
            var sessionId = _httpContextAccessor.HttpContext?.GetSessionId();
            // Without an HTTP context or session id there is no key to look up, so callers get
            // null rather than an exception.
            if (sessionId == null) return default; // return default value

            // A missing entry makes GetStringAsync return null, the pattern fails and the method
            // falls through to null. Example: session "abc" and key "User" read the entry
            // "abc_User".
            if (await _distributedCache.GetStringAsync($"{sessionId}_{sessionKey}") is { } serializedValue)
            {
                return JsonSerializer.Deserialize<T>(serializedValue, CustomJsonSerializerOptionsProvider.Options);
            }
            return default; // return default value
        }

        public Task SetSessionDataAsync<T>(string sessionKey, T data) where T : class
        {
            var sessionId = _httpContextAccessor.HttpContext?.GetSessionId();
            var serializedData = JsonSerializer.Serialize(data, CustomJsonSerializerOptionsProvider.Options);

            // With a one-day sliding expiration, an entry is dropped once a day passes without it
            // being read or written.
            return _distributedCache.SetStringAsync(
                $"{sessionId}_{sessionKey}",
                serializedData,
                new DistributedCacheEntryOptions { SlidingExpiration = TimeSpan.FromDays(1) });
        }

        public Task RemoveSessionDataAsync(string sessionKey)
        {
            var sessionId = _httpContextAccessor.HttpContext?.GetSessionId();
            return _distributedCache.RemoveAsync($"{sessionId}_{sessionKey}");
        }

        public async Task RemoveAllSessionDataAsync()
        {
           
            var type = typeof(SessionKeys);
            // Field names must equal the keys used elsewhere, which holds where callers pass
            // nameof(SessionKeys.X). Keys built any other way are not removed, and the removals
            // run one after another, each awaited.
            foreach (var field in type.GetFields())
            {
             await RemoveSessionDataAsync(field.Name);
            }
        }
    }
}
