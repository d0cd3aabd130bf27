/*
 * Lets a module add its own services to a dependency-injection service collection.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Tordalio.Selection.Platform.VELVORA
{
    public interface IModuleConfig
    {
        void RegisterServices(IServiceCollection services);
    }
}
