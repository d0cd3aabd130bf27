/*
 * Carries either success or a failure backed by an exception, with factories for untyped and typed
 * results and an implicit conversion from an Exception to a failed Result.
 */
namespace Domain.Results;

public class Result
{
    private readonly Exception? _error;
    
    public bool IsSuccess { get; protected init; }
    public bool IsFailure => !IsSuccess;

	/// <summary>
	/// Reading Error on a success throws, so callers check IsFailure first.
	/// </summary>
	public Exception Error
    {
        get
        {
            if (IsFailure)
            {
                return _error!;
            }
            
            throw new InvalidOperationException("Cannot access Error when result is success.");
        }
    }

    protected Result()
    {
        IsSuccess = true;
        _error = null;
    }

    protected Result(Exception error)
    {
        IsSuccess = false;
        // Failures built here reject a null error with ArgumentNullException.
        _error = error ?? throw new ArgumentNullException(nameof(error));
    }
    
    public static Result Success() => new();

    public static Result<T> Success<T>(T value) => new(value);
    
	public static Result Failure(Exception error) => new(error);

    public static Result<T> Failure<T>(Exception error) => new(error);

    public static implicit operator Result(Exception error) => Failure(error);
    
}
