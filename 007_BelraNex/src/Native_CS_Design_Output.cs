/*
 * Declares the CS design results in sequential layout for exchange with unmanaged code, so the
 * declared order is the memory order the other side must match. It carries a result code, two
 * texts, value pairs suffixed 1 and 2, three hint codes and an error text. Unlike
 * HELICOM_Design_Output, every number is a plain value type, so an unset one reads 0.
 */
using System.Runtime.InteropServices;

[System.Serializable]
[StructLayout( LayoutKind.Sequential )]
public class Native_CS_Design_Output
{
    public int result;
    /// <summary>
    /// Strings marshal as BSTRs. The "" defaults hold only until the unmanaged side fills them.
    /// </summary>
    [MarshalAs( UnmanagedType.BStr )]
    public string o_T1 = "";

    [MarshalAs( UnmanagedType.BStr )]
    public string o_T2 = "";

    public int o_OP1;

    public int o_OP2;

    public float o_CR1;

    public float o_CR2;

    public double o_Q1;

    public double o_Q2;

    public double o_Qmin1;

    public double o_Qmin2;

    public double o_Qmax1;

    public double o_Qmax2;

    public double o_QU1;

    public double o_QU2;

    public double o_QN1;

    public double o_QN2;

    public double o_QC1;

    public double o_QC2;

    public double o_QH1;

    public double o_QH2;

    /// <summary>
    /// o_P1 and o_P2 have no same-named field in HELICOM_Design_Output.
    /// </summary>
    public double o_P1;

    public double o_P2;

    public double o_I1;

    public double o_I2;

    public double o_COS1;

    public double o_COS2;

    public double o_E1;

    public double o_E2;

    public double o_EN1;

    public double o_EN2;

    public double o_VG1;

    public double o_VG2;

    public double o_M1;

    public double o_M2;

    public double o_ME1;

    public double o_ME2;

    public double o_QS1;

    public double o_QS2;

    public double o_TE1;

    public double o_TE2;

    public double o_PE1;

    public double o_PE2;

    public double o_TL1;

    public double o_TL2;

    public double o_TH1;

    public double o_TH2;

    public double o_QA1;

    public double o_QA2;

    public double o_VOL1;

    public double o_VOL2;

    public double o_TOL1;

    public double o_TOL2;

    public double o_TJ1;

    public double o_TJ2;

    public double o_PJ1;

    public double o_PJ2;

    /// <summary>
    /// Order matters here: the hint codes and o_Err come after all the doubles.
    /// HELICOM_Design_Output lists its hints earlier, which has no effect there because it carries
    /// no layout attribute.
    /// </summary>
    public int o_Hint1;

    public int o_Hint2;

    public int o_Hint3;
    [MarshalAs( UnmanagedType.BStr )]
    public string o_Err = "";
};
