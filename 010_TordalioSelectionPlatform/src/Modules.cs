namespace Tordalio.Selection.Platform;

/// <summary>
/// The selection modules; a module's Id (its registration key and route) is its name here.
/// </summary>
public enum Modules
{
    VELVORA
}
