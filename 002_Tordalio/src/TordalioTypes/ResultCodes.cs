using System;

namespace Tordalio
{
    /// <summary>
    /// Error code of a list or field result; 0 is success.
    /// </summary>
    public enum etResultErrorCodes
    {
        rSuccess = 0
    }

    /// <summary>
    /// Codes the engine itself sets as fatal errors (negative, like the library's own codes): an
    /// exception thrown by the design call, by the capacity table call, and an operating point
    /// that gave no result. The text is the token "Err_" with the code without sign.
    /// </summary>
    public enum enFatalErrors
    {
        InternalMbaseDll = -999980,
        InternalMbaseDll2 = -999974,
        FatalOpPointXY = -999973
    }

    /// <summary>
    /// Bits of the hint masks the design calls return. Certified types carry 0x10000, as OHK reads
    /// it from Hint1; NoPowCon marks a result without power consumption values.
    /// </summary>
    public enum enHints
    {
        HiHint2_AsercomCert = 0x10000,
        HiHint2_NoPowCon = 0x20000
    }

    /// <summary>
    /// Columns of the ACP operating point table (CalculationInput.GetAcpOpPoints).
    /// </summary>
    public enum enAcpOutputs
    {
        T0 = 0,
        TC = 1
    }
}

namespace TordalioServices
{
    /// <summary>
    /// Error code of a service result; NO_ERROR is success, as etResultErrorCodes.rSuccess.
    /// </summary>
    public enum Error
    {
        NO_ERROR = 0
    }
}
