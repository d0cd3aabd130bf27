/*
 * Asynchronously resolves a UserData from an id, a name, the oem flag and an existing user.
 */
using System.Threading.Tasks;
using Tordalio;
using DRATAREN.DTOs;

namespace DRATAREN.IServices
{
    public interface IUserPermissionsService
    {
        Task<UserData> GetTordalioUser(string id, string name, bool oem, UserData user);
    }
}
