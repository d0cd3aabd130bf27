/*
 * Keeps per-session data in a process-wide in-memory store behind IBaseSessionService. Each call
 * resolves the current session id from the HTTP context, fetches or creates that session's
 * key/value bucket in the static SessionState, and reads or writes there. The async signatures
 * complete synchronously, and data lives only as long as the process.
 */
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using DRATAREN.IServices;
using DRATAREN.Utils;

namespace DRATAREN.Services
{
    public class InMemoryService : IBaseSessionService
    {
        private readonly IHttpContextAccessor _httpContextAccessor;

        public InMemoryService(IHttpContextAccessor httpContextAccessor)
        {
            _httpContextAccessor = httpContextAccessor;
        }

        public Task<T> GetSessionDataAsync<T>(string sessionKey) where T : class
        {
            // Without an HttpContext the id becomes the empty string, so all such calls share one
            // bucket.
            var sessionId = _httpContextAccessor.HttpContext?.GetSessionId() ?? string.Empty;
            var sessionState = SessionState.Get(sessionId);
            // A missing key returns the bucket's default, null, so absent and removed keys look
            // the same.
            var value = sessionState[sessionKey];

            if (value == null)
            {
                return Task.FromResult<T>(null);
            }

            // If already T, return directly
            if (value is T typedValue)
            {
                return Task.FromResult(typedValue);
            }

            // Try conversion, but maybe throw or return null if not convertible
            try
            {
                // Convert.ChangeType works only on IConvertible values and throws
                // InvalidCastException for others, which is reported as null. Other conversion
                // errors, such as FormatException, propagate to the caller.
                return Task.FromResult((T)System.Convert.ChangeType(value, typeof(T)));
            }
            catch (System.InvalidCastException)
            {
                return Task.FromResult<T>(null);
            }
        }

        public Task SetSessionDataAsync<T>(string sessionKey, T data) where T : class
        {
            var sessionId = _httpContextAccessor.HttpContext?.GetSessionId() ?? string.Empty;
            var sessionState = SessionState.Get(sessionId);
            sessionState[sessionKey] = data;
            return Task.CompletedTask;
        }

        public Task RemoveSessionDataAsync(string sessionKey)
        {
            var sessionId = _httpContextAccessor.HttpContext?.GetSessionId() ?? string.Empty;
            var sessionState = SessionState.Get(sessionId);
            // Sets the entry to null instead of deleting it; reads then see null, just as for a
            // missing key.
            sessionState[sessionKey] = null;
            return Task.CompletedTask;
        }

        public Task RemoveAllSessionDataAsync()
        {
            var sessionId = _httpContextAccessor.HttpContext?.GetSessionId() ?? string.Empty;
            // Drops the whole bucket; the next access for this session creates a fresh, empty one.
            SessionState.Remove(sessionId);
            return Task.CompletedTask;
        }

        public static class SessionState
        {
            public static SessionState<SessionState<object>> Instance = new SessionState<SessionState<object>>();

            public static SessionState<object> Get(string sessionId)
            {
                // Creates the bucket lazily on first access. This relies on the outer store's
                // default being null so that ?? can detect a missing session.
                return Instance[sessionId] ?? (Instance[sessionId] = new SessionState<object>());
            }

            public static void Remove(string sessionId)
            {
                Instance.Remove(sessionId);
            }
        }

        public class SessionState<T>
        {
            private readonly T _default;
            private ConcurrentDictionary<string, T> _dict = new ConcurrentDictionary<string, T>();

            public SessionState(T @default = default(T)) => _default = @default;

            public T this[string index]
            {
                // A missing key reads as the value passed to the constructor, which is default(T)
                // when none is given.
                get { return _dict.ContainsKey(index) ? _dict[index] : _default; }
                set { _dict[index] = value; }
            }

            public void Remove(string key)
            {
                T value;
                // TryRemove does nothing if the key is absent, so removing an unknown session has
                // no effect.
                _dict.TryRemove(key, out value);
            }
        }
    }
}
