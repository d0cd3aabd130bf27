/*
 * Each implementing type supplies ModuleId statically, readable through a generic type constraint.
 */
namespace Tordalio.Selection.Platform.Abstractions;

public interface IModuleIdentifier
{
    abstract static string ModuleId { get; }
}
