using Microsoft.AspNetCore.Http;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using API.Services;
using API.Utils;
using API.IServices;

namespace API.Services
{
    /// <summary>
    /// Session values live in a static in-process store, so they are lost on restart and are not
    /// shared between processes.
    /// </summary>
    public class InMemoryService : IBaseSessionService
    {
        private readonly IHttpContextAccessor _httpContextAccessor;

        public InMemoryService(IHttpContextAccessor httpContextAccessor)
        {
            _httpContextAccessor = httpContextAccessor;
        }

        public Task<T> GetSessionDataAsync<T>(string sessionKey) where T : class
        {
            var httpContext = _httpContextAccessor.HttpContext;
            // Without an HTTP context or a session id, the empty string is used as the id, so all
            // such callers share one bucket.
            var sessionId = httpContext == null ? null : Helpers.GetSessionId(httpContext);
            if (sessionId == null)
            {
                sessionId = string.Empty;
            }

            // Get creates the bucket when it is missing, so even a read allocates session state.
            var ownSessionState = SessionState.Get(sessionId);
            var stateValue = ownSessionState[sessionKey];
            if (stateValue == null)
            {
                return Task.FromResult<T>(null);
            }
            // Values of the requested type come back directly. Anything else goes through
            // Convert.ChangeType; only InvalidCastException maps to null, and other conversion
            // exceptions propagate.
            var value = stateValue as T;
            if (value != null)
            {
                return Task.FromResult(value);
            }
            try
            {
                return Task.FromResult((T)Convert.ChangeType(stateValue, typeof(T)));
            }
            catch (InvalidCastException)
            {
                return Task.FromResult<T>(null);
            }
        }
        public Task SetSessionDataAsync<T>(string sessionKey, T data) where T : class
        {
            var httpContext = _httpContextAccessor.HttpContext;
            var sessionId = httpContext == null ? null : Helpers.GetSessionId(httpContext);
            if (sessionId == null)
            {
                sessionId = string.Empty;
            }

            var ownSessionState = SessionState.Get(sessionId);
            ownSessionState[sessionKey] = data;
            return Task.CompletedTask;
        }

        public Task RemoveSessionDataAsync(string sessionKey)
        {
            var httpContext = _httpContextAccessor.HttpContext;
            var sessionId = httpContext == null ? null : Helpers.GetSessionId(httpContext);
            if (sessionId == null)
            {
                sessionId = string.Empty;
            }

            var ownSessionState = SessionState.Get(sessionId);
            // The key is kept with a null value; the getter treats that the same as a missing key.
            ownSessionState[sessionKey] = null;
            return Task.CompletedTask;
        }

        public Task RemoveAllSessionDataAsync()
        {
            var httpContext = _httpContextAccessor.HttpContext;
            var sessionId = httpContext == null ? null : Helpers.GetSessionId(httpContext);
            if (sessionId == null)
            {
                sessionId = string.Empty;
            }

            // Drops the whole bucket; the next Get for this session starts with an empty one.
            SessionState.Remove(sessionId);
            return Task.CompletedTask;
        }

        public static class SessionState
        {
            /// <summary>
            /// Outer store keyed by session id; its default is null, which is how Get detects a
            /// missing session.
            /// </summary>
            public static SessionState<SessionState<object>> Instance = new SessionState<SessionState<object>>();

            public static SessionState<object> Get(string sessionId)
            {
                var instance = Instance;
                var index = sessionId;
                return
                    instance[index] ??
                    (instance[index] = new SessionState<object>());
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

            public SessionState(T @default = default(T))
            {
                _default = @default;
            }

            public T this[string index]
            {
                // A missing key yields the default instead of throwing. A null index throws from
                // ConcurrentDictionary; session ids are never null here because of the
                // empty-string substitution.
                get => !_dict.ContainsKey(index) ? _default : _dict[index];
                set => _dict[index] = value;
            }

            public void Remove(string key)
            {
                T elementToRemove;
                // Removing an absent key is a no-op.
                _dict.TryRemove(key, out elementToRemove);
            }
        }

    }

}
