/*
 * Reads a user's options as a DTO, and applies an option list under given permissions, returning
 * the updated UserData.
 */
using System.Collections.Generic;
using DRATAREN.DTOs;
using Tordalio;

namespace DRATAREN.IServices
{
    public interface IOptionsService
    {
        OptionDataDto GetOptionsForUser(UserData user);

        UserData SetOptionsForUser(UserData user, List<OptionDto> options, UserPermissionsObjectDto userPermissions);
    }
}
