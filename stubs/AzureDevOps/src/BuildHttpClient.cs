// Stand-in for the Azure DevOps build client: the build calls DRATAREN makes (get, list, queue a
// build; get and update a definition), sent as JSON to the build routes under the project URL
// with basic authentication.
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.VisualStudio.Services.Common;

namespace Microsoft.TeamFoundation.Build.WebApi
{
    public class BuildHttpClient
    {
        /// <summary>
        /// This stub sends api-version 7.1 on every call, while the Azure DevOps client picks the
        /// version for each route.
        /// </summary>
        private const string ApiVersion = "api-version=7.1";

        private static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web)
        {
            Converters = { new JsonStringEnumConverter(JsonNamingPolicy.CamelCase) },
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
        };

        private readonly HttpClient _httpClient;
        private readonly string _baseUrl;

        public BuildHttpClient(Uri baseUrl, VssBasicCredential credentials)
        {
            _baseUrl = baseUrl.ToString().TrimEnd('/');
            _httpClient = new HttpClient();
            _httpClient.DefaultRequestHeaders.Authorization = credentials.ToHeader();
        }

        private string Url(string project, string route, string query = "")
        {
            return $"{_baseUrl}/{Uri.EscapeDataString(project)}/_apis/build/{route}?{query}{ApiVersion}";
        }

        private async Task<T> ReadAsync<T>(HttpResponseMessage response)
        {
            // A failed status throws HttpRequestException here, whereas the Azure DevOps client
            // raises its own service exceptions.
            response.EnsureSuccessStatusCode();
            return (await response.Content.ReadFromJsonAsync<T>(JsonOptions))!;
        }

        public async Task<Build> GetBuildAsync(string project, int buildId)
        {
            return await ReadAsync<Build>(await _httpClient.GetAsync(Url(project, $"builds/{buildId}")));
        }

        /// <summary>
        /// Only definitions, top and queryOrder are sent; the Azure DevOps method takes many more
        /// filters.
        /// </summary>
        public async Task<List<Build>> GetBuildsAsync(string project, IEnumerable<int> definitions, int? top = null, BuildQueryOrder? queryOrder = null)
        {
            var query = "definitions=" + string.Join(",", definitions) + "&";
            if (top != null)
            {
                query += "$top=" + top + "&";
            }
            if (queryOrder != null)
            {
                query += "queryOrder=" + JsonNamingPolicy.CamelCase.ConvertName(queryOrder.ToString()!) + "&";
            }

            var list = await ReadAsync<BuildList>(await _httpClient.GetAsync(Url(project, "builds", query)));
            return list.Value;
        }

        public async Task<Build> QueueBuildAsync(Build build, string project)
        {
            return await ReadAsync<Build>(await _httpClient.PostAsJsonAsync(Url(project, "builds"), build, JsonOptions));
        }

        public async Task<BuildDefinition> GetDefinitionAsync(string project, int definitionId)
        {
            return await ReadAsync<BuildDefinition>(await _httpClient.GetAsync(Url(project, $"definitions/{definitionId}")));
        }

        public async Task<BuildDefinition> UpdateDefinitionAsync(BuildDefinition definition)
        {
            var url = Url(definition.Project?.Name ?? string.Empty, $"definitions/{definition.Id}");
            return await ReadAsync<BuildDefinition>(await _httpClient.PutAsJsonAsync(url, definition, JsonOptions));
        }

        private class BuildList
        {
            public List<Build> Value { get; set; } = new();
        }
    }
}
