/*
 * Holds a success value of T next to the error state kept by the base Result, and its implicit
 * conversions let a method return a plain T or an Exception as a Result<T>.
 */
namespace Domain.Results;

public class Result<T> : Result
{
    private readonly T? _value;

    public T Value
    {
        get
        {
            // A failed result never hands out its value.
            if (IsFailure)
            {
                throw new InvalidOperationException("Cannot access Value when result is failure.");
            }
            
            return _value!;
        }
    }

    protected internal Result(T value) => _value = value;

    protected internal Result(Exception error) : base(error) => _value = default;
    
    public static implicit operator Result<T>(T value) => Success(value);

    public static explicit operator T(Result<T> result) => result.Value;
    
    public static implicit operator Result<T>(Exception error) => Failure<T>(error);
}
