using Tordalio.Selection.Platform.SearchFocus;

namespace Tordalio.Selection.Platform.VELVORA.Services;

/// <summary>
/// Search focus of the VELVORA module: the capacity of the side the system is designed for, the
/// maximum capacity when a frequency inverter is used (as the frequency regulator post processor
/// reads it). The module registers it under its Id, so the platform initialises it before the
/// hint service reads it.
/// </summary>
public class VELVORASearchFocus : DefaultSearchFocus;
