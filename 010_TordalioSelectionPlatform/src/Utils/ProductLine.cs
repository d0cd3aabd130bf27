namespace Tordalio.Selection.Platform.Utils;

/// <summary>
/// Keys of the product lines' keyed services: a product line's services are registered under the
/// Id of the module that sells it (XHHK compressors: the VELVORA module, Id "VELVORA").
/// </summary>
public static class ProductLine
{
    public const string XHHK = nameof(Modules.VELVORA);
}
