/*
 * Expansion valve contract adding only a parameterless Run to the inlet/outlet pair.
 */
namespace Tordalio.Selection.Platform.Abstractions.SystemComponents.ExpansionValves;

public interface IExpansionValve : IComponent
{
    void Run();
}
