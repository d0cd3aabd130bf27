/*
 * Carries a validation message together with a numeric error code and an optional extra error
 * string, which defaults to empty when omitted.
 */
using System;

namespace Domain.Exceptions
{
    public class InputCheckException : Exception
    {
        public InputCheckException(string message, int errorCode, string o_Err = "") : base(message)
        {
            ErrorCode = errorCode;
            O_Err = o_Err;
        }

        public int ErrorCode { get; set; }
        public string O_Err { get; set; }
    }
}
