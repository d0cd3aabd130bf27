/*
 * Lets a module add its own services to the shared dependency injection container.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Tordalio.Selection.Platform.Abstractions;

public interface IModuleConfig
{
    void RegisterServices(IServiceCollection services);
}
