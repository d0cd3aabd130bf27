/*
 * Resolves the current user and keeps per-session state: that user, the user's culture, pending
 * accessory updates, and calculation input and output. All storage goes through the injected base
 * session service, so this class never touches the store directly. The user is built from the
 * authenticated principal's email and name-identifier claims and cached in the session on first
 * use, so the permissions lookup runs only while no cached user exists. Accessory updates are held
 * as one list of key/value pairs that is read, merged and written back as a whole on each change.
 */
using System.Security.Claims; 
using Tordalio;
using DRATAREN.DTOs;
using DRATAREN.IServices;
using DRATAREN.Utils;

namespace DRATAREN.Services
{
    public class SessionService : ISessionService
    {
        private readonly IHttpContextAccessor _httpContextAccessor;
        private readonly IUserPermissionsService _userPermissionsService;
        private readonly IBaseSessionService _baseSessionService;

        public SessionService(IHttpContextAccessor httpContextAccessor, IUserPermissionsService userPermissionsService, IBaseSessionService baseSessionService)
        {
            _httpContextAccessor = httpContextAccessor;
            _userPermissionsService = userPermissionsService;
            _baseSessionService = baseSessionService;
        }

        public async Task<UserData> GetUserFromSessionAsync()
        {
            // Get the User information from the Http Session to check
            // whether the user is already logged in and only make the
            // database query once.

            var identity = _httpContextAccessor.HttpContext?.User.Identities.FirstOrDefault();

            var email = identity?.Claims?.FirstOrDefault(
                x => x.Type == ClaimTypes.Email)?.Value;
            var sub = identity?.Claims?.FirstOrDefault(
                c => c.Type == ClaimTypes.NameIdentifier)?.Value;

            // A missing claim or a value that is not a GUID leaves userId as Guid.Empty, and that
            // value marks the request as anonymous below.
            Guid.TryParse(sub, out var userId);

            var hasLoggedInUser = userId != Guid.Empty;

            var user = await GetSessionDataAsync<UserData>(nameof(SessionKeys.User));


            // Only a session without a cached user reaches this branch; once a user is stored,
            // later calls return that cached object whatever the claims say.
            if (user == null)
            {
                // Create complete anonymous user
                user = new UserData(
                    userId,
                    "",
                    "",
                    "",
                    "",
                    (Dictionary<string, string>)null
                );

                // The placeholder, which already carries the parsed id, goes to the permissions
                // service together with the email and identity name; whatever it returns replaces
                // the placeholder and is what gets cached.
                if (hasLoggedInUser)
                {
                    // If there is a logged in active Session, but the TORDALIO SessionData is absent, 
                    user = await _userPermissionsService.GetTordalioUser(
                        email,
                        identity?.Name,
                        false,
                        user
                    );
                }

                // UPDATE SESSION WITH USER INFORMATION, either from INSERTED or New-User part
                await SetSessionDataAsync(nameof(SessionKeys.User), user);
            }

            // The culture entry is rewritten on every call, not only when the user is first
            // cached, so it always follows Options.Culture of the returned user.
            await SetSessionDataAsync(nameof(SessionKeys.UserCulture), user.Options.Culture);

            return user;
        }

        public async Task<List<KeyValuePair<string, object>>> GetAccessoryUpdatesAsync()
        {
            var updates =
                await GetSessionDataAsync<List<KeyValuePair<string, object>>>(nameof(
                    SessionKeys.AccessoryUpdates));

            // Callers always get a list they can modify, empty when nothing has been stored yet.
            return updates ?? new List<KeyValuePair<string, object>>();
        }

        public Task<T?> GetSessionDataAsync<T>(string sessionKey) where T : class
        {
            return _baseSessionService.GetSessionDataAsync<T>(sessionKey);
        }

        public Task SetSessionDataAsync<T>(string sessionKey, T data) where T : class
        {
            return _baseSessionService.SetSessionDataAsync(sessionKey, data);
        }

        public Task RemoveSessionDataAsync(string sessionKey)
        {
            return _baseSessionService.RemoveSessionDataAsync(sessionKey);
        }

        public Task RemoveAllSessionDataAsync()
        {
            return _baseSessionService.RemoveAllSessionDataAsync();
        }

        /// <summary>
        /// The pairs act as an ordered map keyed by string: an existing key is removed and the new
        /// pair appended, so the most recently changed key ends up last. Example: stored [A, B]
        /// plus fetchBodyType holding A gives [B, A] with A's new value.
        /// </summary>
        public async Task<List<KeyValuePair<string, object>>> MergeCachedUpdatesAsync(UpdatedAccessoryInputDto payload,
            bool persistInCache = true)
        {
            var updates = await GetAccessoryUpdatesAsync();

            // fetchBodyType wins when both are set; if neither is set the list comes back
            // unchanged, though it is still written back when persistInCache is true.
            if (payload.fetchBodyType != null)
            {
                foreach (var item in payload.fetchBodyType)
                {
                    var index = updates.FindIndex(x => x.Key == item.Key);
                    if (index > -1)
                    {
                        updates.RemoveAt(index);
                    }

                    updates.Add(new KeyValuePair<string, object>(item.Key, item.Value));
                }
            }
            else if (payload.accessoryInputDto != null)
            {
                var index = updates
                    .FindIndex(x => x.Key == payload.accessoryInputDto.Id);
                if (index > -1)
                {
                    updates.RemoveAt(index);
                }

                // When Id is null, the step above removes a stored pair with a null key, if there
                // is one, and nothing is added.
                if (payload.accessoryInputDto.Id != null)
                {
                    updates.Add(new KeyValuePair<string, object>(payload.accessoryInputDto.Id,
                        payload.accessoryInputDto));
                }
            }

            // Passing false lets a caller get the merged list without changing what the session
            // holds.
            if (persistInCache)
            {
                await SetSessionDataAsync(nameof(SessionKeys.AccessoryUpdates), updates);
            }

            return updates;
        }

        public async Task SaveCalcIOAsync(CalculationBase calc)
        {
            // Input and output go to two separate entries, written one after the other.
            await SetSessionDataAsync(nameof(SessionKeys.CalcInput), calc.Input);
            await SetSessionDataAsync(nameof(SessionKeys.CalcOutput), calc.Output);
        }
    }
}
