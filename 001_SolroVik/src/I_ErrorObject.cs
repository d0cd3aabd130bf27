/*
 * Dual COM interface carrying an error's code, message, description and source, which callers can
 * read and write through early or late binding.
 */
using System;
using System.Runtime.InteropServices;

namespace SolroVik
{
    [Guid("9ab3d2e3-67c2-45cc-bd7d-1adc1a8cad49")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface I_ErrorObject
    {
        int ErrorCode { get; set; }
        string Message { get; set; }
        string Description { get; set; }
        string Source { get; set; }
    }

}
