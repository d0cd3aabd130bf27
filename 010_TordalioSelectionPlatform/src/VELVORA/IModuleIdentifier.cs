/*
 * Makes implementing types supply a static module identifier, readable through generic type
 * parameters.
 */
namespace Tordalio.Selection.Platform.VELVORA
{
    public interface IModuleIdentifier
    {
        static abstract string ModuleId { get; }
    }
}
