namespace Tordalio.Selection.Platform.Abstractions.CompressorSystem;

/// <summary>
/// The output of one refrigerant system calculation (see <see cref="IRefrigerantSystem{TIn,TOutput}"/>).
/// </summary>
public interface IRefrigerantSystemOutput
{
}
