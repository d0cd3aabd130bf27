namespace Domain.Models;

/// <summary>
/// Refrigerant codes the rules name; <see cref="CodeValueExtensions.Value(RefrigerantCode)"/> gives
/// the code as stored (e.g. "R407C").
/// </summary>
public enum RefrigerantCode
{
    R290,
    R407C,
}

/// <summary>
/// Series codes the rules name; <see cref="CodeValueExtensions.Value(SeriesCode)"/> gives the code as
/// stored in Product.SeriesCode (see <see cref="CSSeriesCodes"/>).
/// </summary>
public enum SeriesCode
{
    CSH2013,
}

public static class CodeValueExtensions
{
    public static string Value(this RefrigerantCode code) => code.ToString();

    public static string Value(this SeriesCode code) => code switch
    {
        SeriesCode.CSH2013 => CSSeriesCodes.CSH1,
        _ => code.ToString()
    };
}
