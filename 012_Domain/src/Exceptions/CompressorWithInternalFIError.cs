/*
 * Sealed CompressorError subtype whose constructor always passes -263 to its base.
 */
namespace Domain.Exceptions;

public sealed class CompressorWithInternalFIError : CompressorError
{
    public CompressorWithInternalFIError() : base(-263)
    {
    }
}
