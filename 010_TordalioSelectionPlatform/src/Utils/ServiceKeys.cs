namespace Tordalio.Selection.Platform.Utils;

/// <summary>
/// Keys of the CS module's keyed services. CSModuleConfig registers every service of the module
/// under its Id "CS", so each key here is that Id.
/// </summary>
public static class ServiceKeys
{
    public const string ModuleKey = "CS";
    public const string CSLimits = ModuleKey;
    public const string CSHints = ModuleKey;
    public const string CSSearchFocus = ModuleKey;
}
