/*
 * Contract for asynchronous, string-keyed session storage of reference-type objects, with removal
 * of one key or every entry.
 */
using System.Threading.Tasks;

namespace DRATAREN.IServices
{
    public interface IBaseSessionService
    {
        Task<T> GetSessionDataAsync<T>(string sessionKey) where T : class;
        Task SetSessionDataAsync<T>(string sessionKey, T data) where T : class;
        Task RemoveAllSessionDataAsync();
        Task RemoveSessionDataAsync(string sessionKey);
    }
}
