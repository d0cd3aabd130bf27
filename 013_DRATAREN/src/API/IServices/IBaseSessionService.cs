/*
 * Stores session data as reference types under string keys; values can be read, written, removed
 * one by one, or all cleared.
 */
using System.Threading.Tasks;

namespace API.IServices
{
    public interface IBaseSessionService
    {
        Task<T> GetSessionDataAsync<T>(string sessionKey) where T : class;
        Task SetSessionDataAsync<T>(string sessionKey, T data) where T : class;
        Task RemoveAllSessionDataAsync();
        Task RemoveSessionDataAsync(string sessionKey);
    }
}
