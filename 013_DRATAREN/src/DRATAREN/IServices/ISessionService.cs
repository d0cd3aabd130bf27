using DRATAREN.DTOs;
using Tordalio;
using Microsoft.AspNetCore.Http;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRATAREN.IServices
{
    /// <summary>
    /// The session members of IBaseSessionService, plus helpers for user, accessory and calculation
    /// data.
    /// </summary>
    public interface ISessionService
    {
        Task<T> GetSessionDataAsync<T>(string sessionKey) where T : class;
        Task SetSessionDataAsync<T>(string sessionKey, T data) where T : class;
        Task RemoveAllSessionDataAsync();
        Task RemoveSessionDataAsync(string sessionKey);

        /// <summary>
        /// Get User data from the session
        /// </summary>
        /// <returns>User data</returns>
        Task<UserData> GetUserFromSessionAsync();

        /// <summary>
        /// Gets accessory request from Session/Without calculations
        /// </summary>
        /// <returns>Accessory request</returns>
        Task<List<KeyValuePair<string, object>>> GetAccessoryUpdatesAsync();

        /// <summary>
        /// Merge accessory update values that have been modified
        /// </summary>
        /// <param name="accessoryInputDto">Last changes done by the user</param>
        /// <param name="persistInCache">Indicates whether or not changes should be saved in ccahe</param>
        /// <returns>Updated cached updates</returns>
        Task<List<KeyValuePair<string, object>>> MergeCachedUpdatesAsync(UpdatedAccessoryInputDto accessoryInputDto, bool persistInCache = true);

        /// <summary>
        /// Stores the calculation input and output under the CalcInput and CalcOutput keys.
        /// </summary>
        Task SaveCalcIOAsync(CalculationBase calc);
    }
}
