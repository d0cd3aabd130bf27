using System;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace BelraNex
{
    /// <summary>
    /// Posts a record as JSON and reads the answer back into a record. The design records keep
    /// their values in public fields, so the JSON reads and writes fields as well as properties.
    /// </summary>
    public class RestService
    {
        private static readonly HttpClient _httpClient = new HttpClient();

        private static readonly JsonSerializerOptions _jsonOptions = new JsonSerializerOptions(JsonSerializerDefaults.Web)
        {
            IncludeFields = true
        };

        public async Task<TOut> PostAsync<TOut, TIn>(string url, TIn input)
        {
            string body = JsonSerializer.Serialize(input, _jsonOptions);

            using (var content = new StringContent(body, Encoding.UTF8, "application/json"))
            using (HttpResponseMessage response = await _httpClient.PostAsync(url, content).ConfigureAwait(false))
            {
                response.EnsureSuccessStatusCode();
                string answer = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                return JsonSerializer.Deserialize<TOut>(answer, _jsonOptions);
            }
        }
    }
}
