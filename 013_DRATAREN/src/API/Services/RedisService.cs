/*
 * Keeps per-session values in a distributed cache as JSON strings. Each entry's key is the current
 * request's session id, an underscore, then the caller's key. Reads return null when there is no
 * HTTP context, no session id or no stored entry. Writes give each entry a one-day sliding
 * expiration. Clearing everything reflects over the fields of SessionKeys and removes one entry
 * per field name.
 */
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;
using API.IServices;
using API.Utils;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Caching.Distributed;

namespace API.Services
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

        public async Task<T> GetSessionDataAsync<T>(string sessionKey) where T: class
        {
            // Without an HTTP context the null-conditional yields null, and the method returns
            // null before touching the cache.
            var sessionId = _httpContextAccessor.HttpContext?.GetSessionId();
            if (sessionId == null)
                return null;

            // For session id "abc" and key "User" the cache key is "abc_User".
            var data = await _distributedCache.GetStringAsync($"{sessionId}_{sessionKey}");
            // Deserialization uses the shared custom options so that it matches the format written
            // by SetSessionDataAsync.
            return data != null ? 
                JsonSerializer.Deserialize<T>(data, Helpers.CustomJsonSerializerOptionsProvider.Options) : 
                null;
        }

        public Task SetSessionDataAsync<T>(string sessionKey, T data) where T: class
        {
            var sessionId = _httpContextAccessor.HttpContext?.GetSessionId();
            var serializedData = JsonSerializer.Serialize(data, Helpers.CustomJsonSerializerOptionsProvider.Options);
            
            return _distributedCache.SetStringAsync($"{sessionId}_{sessionKey}", serializedData,
                new DistributedCacheEntryOptions()
                {
                    // Lifetime within which it gets extended when updated
                    SlidingExpiration = System.TimeSpan.FromDays(1),
                });
        }

        public Task RemoveSessionDataAsync(string sessionKey)
        {
            var sessionId = _httpContextAccessor.HttpContext?.GetSessionId();

            return _distributedCache.RemoveAsync($"{sessionId}_{sessionKey}");
        }
        
        public async Task RemoveAllSessionDataAsync()
        {
            var type = typeof(SessionKeys);
            // GetFields with no binding flags returns the public fields. Only their names are used
            // as session keys, not their values.
            var fields = type.GetFields();
            
            foreach (var field in fields)
            {
                // Removals are awaited one at a time, in the order the fields are returned.
                await RemoveSessionDataAsync(field.Name);
            }
        }
    }
}
