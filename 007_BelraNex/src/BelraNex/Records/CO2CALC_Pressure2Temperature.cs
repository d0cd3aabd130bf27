using System;
using System.Runtime.InteropServices;

namespace BelraNex
{
    /// <summary>
    /// Marshalled in place: sequential layout, so the field order is the native record's order.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public class CO2CALC_Pressure2Temperature_Input
    {
        public int i_Flags;
        public double i_Pressure;
    }

    /// <summary>
    /// Marshalled in place: sequential layout, so the field order is the native record's order.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public class CO2CALC_Pressure2Temperature_Output
    {
        public int result;
        public double o_Temperature;
    }
}
