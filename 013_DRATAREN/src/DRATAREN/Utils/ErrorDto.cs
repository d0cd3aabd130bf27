namespace DRATAREN.Utils;

/// <summary>
/// The body of an error response: the error detail (e.g. the exception message).
/// </summary>
public class ErrorDto<T>
{
    public ErrorDto(T error)
    {
        Error = error;
    }

    public T Error { get; set; }
}
