/*
 * Sends GET and POST requests and deserializes their JSON responses with the shared options from
 * Helpers.CustomJsonSerializerOptionsProvider. Each call puts a new random GUID in the
 * x-session-id header, so calls made through one client carry different session ids. A non-success
 * status throws from EnsureSuccessStatusCode before the body is read, and a body that deserializes
 * to null throws InvalidOperationException.
 */
using API.Utils;
using API.IServices;
using System.Net.Http;
using System.Text.Json;

namespace API.Utils
{
    public class RestClient : IRestClient
    {
        /// <summary>
        /// Created once per RestClient and reused for every request it sends.
        /// </summary>
        private readonly HttpClient _httpClient;

        public RestClient()
        {
            _httpClient = new HttpClient();
        }

        public async Task<T> Get<T>(string apiUrl)
        {
            var httpRequestMessage = new HttpRequestMessage(HttpMethod.Get, apiUrl);

            var sessionIdHeader = Guid.NewGuid().ToString();
            httpRequestMessage.Headers.Add("x-session-id", sessionIdHeader);

            var httpResponseMessage = await _httpClient.SendAsync(httpRequestMessage);
            httpResponseMessage.EnsureSuccessStatusCode();
            var responseContent = await httpResponseMessage.Content.ReadAsStringAsync();
            // A JSON body of literal null gives null for a reference type and triggers the
            // exception below; for a value-type T the null check never fires.
            var responseData = JsonSerializer.Deserialize<T>(responseContent, Helpers.CustomJsonSerializerOptionsProvider.Options);

            if (responseData == null)
            {
                throw new InvalidOperationException("Response content is null.");
            }

            return responseData;
        }

        public async Task<TResponse> Post<TBody, TResponse>(string apiUrl, TBody requestBody)
        {
            var httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, apiUrl);

            // Sets the session id.
            var sessionIdHeader = Guid.NewGuid().ToString();
            httpRequestMessage.Headers.Add("x-session-id", sessionIdHeader);

            // Uses the same shared options as the response, so null properties are left out of the
            // body.
            var requestJson = JsonSerializer.Serialize(requestBody, Helpers.CustomJsonSerializerOptionsProvider.Options);
            httpRequestMessage.Content = new StringContent(requestJson, System.Text.Encoding.UTF8, "application/json");

            var httpResponseMessage = await _httpClient.SendAsync(httpRequestMessage);
            httpResponseMessage.EnsureSuccessStatusCode();
            var responseContent = await httpResponseMessage.Content.ReadAsStringAsync();
            var responseData = JsonSerializer.Deserialize<TResponse>(responseContent, Helpers.CustomJsonSerializerOptionsProvider.Options);

            if (responseData == null)
            {
                throw new InvalidOperationException("Response content is null.");
            }

            return responseData;
        }
    }
}
