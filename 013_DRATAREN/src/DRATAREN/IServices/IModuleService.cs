using DRATAREN.DTOs;
using Tordalio;

namespace DRATAREN.IServices
{
    /// <summary>
    /// A Module-Tab/Module-Button is a tab or an entry in the left sidebar
    /// of Tordalio Web.
    /// </summary>
    public interface IModuleService
    {
        /// <summary>
        /// Gets all available modules for the user.
        /// </summary>
        ModulesDto GetModules(UserData user);
    }
}
