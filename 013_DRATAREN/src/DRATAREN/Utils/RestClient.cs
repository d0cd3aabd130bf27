/*
 * HTTP client for JSON APIs. Get and Post each build a request with a newly generated session
 * header, send it through one shared HttpClient, and deserialize the body with the shared options
 * from Helpers. Post serializes its body with the same options, so both directions use the same
 * naming and converters. A null deserialization result raises an exception instead of being
 * returned.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using DRATAREN.IServices;

namespace DRATAREN.Utils;

public class RestClient : IRestClient
{
    /// <summary>
    /// One HttpClient is created per RestClient and reused for all of its requests.
    /// </summary>
    private readonly HttpClient _httpClient;

    public RestClient()
    {
        _httpClient = new HttpClient();
    }

    public async Task<T> Get<T>(string apiUrl)
    {
        var request = new HttpRequestMessage(HttpMethod.Get, apiUrl);
        // Each call gets a new GUID, so the header does not link separate calls to one session.
        var sessionId = Guid.NewGuid().ToString();
        request.Headers.Add("x-session-id", sessionId);
        // A non-success status code throws before the body is read.
        var response = await _httpClient.SendAsync(request);
        response.EnsureSuccessStatusCode();
        var contentString = await response.Content.ReadAsStringAsync();
        var content = JsonSerializer.Deserialize<T>(contentString, Helpers.CustomJsonSerializerOptionsProvider.Options);

        // A response body consisting of the JSON literal null deserializes to null and ends up
        // here.
        if (content == null)
        {
            throw new InvalidOperationException("Response content is null.");
        }

        return content;
    }

    public async Task<TResponse> Post<TBody, TResponse>(string apiUrl, TBody requestBody)
    {
        var request = new HttpRequestMessage(HttpMethod.Post, apiUrl);
        var sessionId = Guid.NewGuid().ToString();
        request.Headers.Add("x-session-id", sessionId);
        var jsonContent = JsonSerializer.Serialize(requestBody, Helpers.CustomJsonSerializerOptionsProvider.Options);
        request.Content = new StringContent(jsonContent, Encoding.UTF8, "application/json");
        var response = await _httpClient.SendAsync(request);
        response.EnsureSuccessStatusCode();
        var contentString = await response.Content.ReadAsStringAsync();
        var content = JsonSerializer.Deserialize<TResponse>(contentString, Helpers.CustomJsonSerializerOptionsProvider.Options);

        if (content == null)
        {
            throw new InvalidOperationException("Response content is null.");
        }

        return content;
    }
}
