/*
 * Defines the exception types for the refrigerant library layer: a base type carrying an integer
 * ErrorCode, and three subtypes that supply default messages and set the codes -3, -4 and -5.
 */
namespace Tordalio.FluidData.Exceptions
{
    public class AserepBaseException : Exception
    {
        public int ErrorCode { get; set; }

        /// <summary>
        /// This constructor leaves ErrorCode at its default of 0 until a subclass or caller assigns
        /// it.
        /// </summary>
        public AserepBaseException(string message) : base(message)
        {

        }
    }
    public class AserepLoadingException : AserepBaseException
    {
        public AserepLoadingException(string message = "No access to refrigerant library") : base(message)
        {
            ErrorCode = -3;
        }
    }
    public class AserepExceptions : AserepBaseException
    {
        public AserepExceptions(string message = "Miscalculation in refrigerant library") : base(message)
        {
            ErrorCode = -4;
        }
    }
    public class AserepFluidFileException : AserepBaseException
    {
        public AserepFluidFileException(string message = "No access to fluid file") : base(message)
        {
            ErrorCode = -5;
        }
    }
}
