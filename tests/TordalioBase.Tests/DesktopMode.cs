using System.Runtime.CompilerServices;

namespace TordalioBase.Tests;

internal static class DesktopMode
{
    // The engine decides desktop or web mode once, from this variable, when its classes load.
    [ModuleInitializer]
    internal static void Init() => Environment.SetEnvironmentVariable("IsDesktopAppBuild", "true");
}
