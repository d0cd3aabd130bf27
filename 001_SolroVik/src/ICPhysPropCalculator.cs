/*
 * Exposes a property calculator to COM clients only through IDispatch, so callers late-bind each
 * parameterless member by its fixed dispatch ID.
 */
using System;
using System.Runtime.InteropServices;

namespace SolroVik
{
    [Guid("e32ba64c-b511-4eb7-bed8-4b5aa1765155")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface ICPhysPropCalculator
    {
        /// <summary>
        /// Late-bound callers depend on these dispatch IDs, so renumbering or reusing one breaks
        /// existing clients.
        /// </summary>
        [DispId(4)]
        void Get2phData();
        [DispId(7)]
        float GetPhysProp();
        [DispId(8)]
        double PhysPropDirect();
        [DispId(9)]
        string PPD_GetFluidName();
        [DispId(10)]
        float GetQuality_GivenHP();
        [DispId(11)]
        float GetQuality_GivenHT();
        [DispId(12)]
        float GetQuality_GivenTP();
        [DispId(13)]
        float GetStartingEvapTemp();

    }
}
