/*
 * Modules register their services into a DI collection and expose a static, type-level module id.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Tordalio.Selection.Platform.Interfaces
{
    public interface IModuleConfig
    {
        void RegisterServices(IServiceCollection services);
    }

    public interface IModuleIdentifier
    {
        static abstract string ModuleId { get; }
    }
}
