/*
 * Fetches a user's permission data from a remote API when some network interface is up, and
 * otherwise hands back the given user unchanged. The API base URL is read from
 * Environments:ApiBaseUrl once, at construction.
 */
using API.IServices;
using System.Net.Http;
using System.Threading.Tasks;
using System.Net.Http.Headers;
using System.Net.NetworkInformation;
using System;
using System.Security.Cryptography;
using API.Utils;
using Tordalio;
using Microsoft.Extensions.Configuration;

namespace API.Services
{
    public class UserPermissinsDesktopService : IUserPermissionsService
    {
        private readonly IRestClient _httpClient;
        private readonly string _apiBaseUrl;

        public UserPermissinsDesktopService(IRestClient restClient, IConfiguration configuration)
        {
            _httpClient = restClient;
            _apiBaseUrl = configuration.GetSection("Environments").GetSection("ApiBaseUrl").Value;

            // Throwing here means a missing setting stops the service from being built, rather
            // than yielding malformed URLs on later calls.
            if (string.IsNullOrEmpty(_apiBaseUrl))
            {
                throw new System.InvalidOperationException("API_BASE_URL environment variable is not set.");
            }
        }

        public Task<UserData> GetTordalioUser(string id, string name, bool oem, UserData user)
        {
            // This only reports that some network interface is up, not that the API itself can be
            // reached.
            var netIsAvailable = NetworkInterface.GetIsNetworkAvailable();

            if (netIsAvailable)
            {
                // id and name are escaped before being inserted into the query string.
                var url = $"{_apiBaseUrl}/api/v1/User/GetTordalioUser?id={Uri.EscapeDataString(id ?? string.Empty)}&name={Uri.EscapeDataString(name ?? string.Empty)}&oem={oem}&userID={user.UserID}";
                return _httpClient.Get<UserData>(url);
            }

            // Offline, the caller's user is returned as is, keeping whatever groups it already
            // had.
            return Task.FromResult(user);
        }
    }
}
