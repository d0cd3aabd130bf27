using Tordalio;
using DRATAREN.IServices;
using System.Net.NetworkInformation;

namespace DRATAREN.Services
{
    //An alternative to UI service UserPermissions, that does not use the SqlDataBase class for sql connection
    //Instead it uses the RestClient class to make a rest call to the API
    public class UserPermissinsDesktopService : IUserPermissionsService
    {
        private readonly IRestClient _httpClient;
        private readonly string _apiBaseUrl;

        public UserPermissinsDesktopService(IRestClient restClient, IConfiguration configuration)
        {
            _httpClient = restClient;
            _apiBaseUrl = configuration.GetSection("Environments").GetSection("ApiBaseUrl").Value;
            if (string.IsNullOrEmpty(_apiBaseUrl))
            {
                throw new InvalidOperationException("API_BASE_URL environment variable is not set.");
            }
        }

        /// <summary>
        /// When no network interface is up, the passed-in user is returned unchanged, so callers
        /// keep whatever roles it already carried instead of failing.
        /// </summary>
        public Task<UserData> GetTordalioUser(string id, string name, bool oem, UserData user)
        {
            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                return Task.FromResult(user);
            }

            // id and name are URL-encoded, so '&', '=' or spaces in them stay part of the value.
            var url = $"{_apiBaseUrl}/api/v1/User/GetTordalioUser?id={Uri.EscapeDataString(id ?? string.Empty)}&name={Uri.EscapeDataString(name ?? string.Empty)}&oem={oem}&userID={user.UserID}";
            return _httpClient.Get<UserData>(url);
        }
    }
}
