namespace Tordalio
{
  /// <summary>
  /// Methods do nothing; calls to it have no effect on timing or output.
  /// </summary>
  public class ExecutionTimer
  {
    /// <summary>
    /// Creates a new ExecutionTimer instance.
    /// </summary>
    public ExecutionTimer(string name)
    {
    }

    public void Print(int n = 0)
    {
    }
  }
}
