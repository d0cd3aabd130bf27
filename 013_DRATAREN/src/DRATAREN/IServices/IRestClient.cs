/*
 * Minimal asynchronous HTTP contract: generic GET, and POST with typed request and response
 * bodies.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace DRATAREN.IServices
{
    public interface IRestClient
    {
        Task<T> Get<T>(string apiUrl);

        Task<TResponse> Post<TBody, TResponse>(string apiUrl, TBody requestBody);
    }
}
