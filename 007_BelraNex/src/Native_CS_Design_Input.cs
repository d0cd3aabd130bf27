/*
 * Declares the CS design inputs in a layout meant for passing to unmanaged code. Sequential layout
 * makes the declared field order the memory order, so adding, removing or reordering fields
 * changes what the receiving side reads.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

[Serializable]
[StructLayout( LayoutKind.Sequential )]
public class Native_CS_Design_Input
{
    /// <summary>
    /// Each string marshals as a COM BSTR, and the "" default makes an unset field go across as an
    /// empty BSTR rather than null.
    /// </summary>
    [MarshalAs( UnmanagedType.BStr )]
    public String i_RPath = "";

    [MarshalAs( UnmanagedType.BStr )]
    public String i_NPath = "";

    public int i_Flags;

    public int i_Serie;

    [MarshalAs( UnmanagedType.BStr )]
    public String i_Typ = "";

    public int i_CC;

    [MarshalAs( UnmanagedType.BStr )]
    public String i_Ref = "";

    public double i_Q;

    public double i_T0;

    public double i_TC;

    public double i_TS;

    public double i_TL;

    public int i_TM;

    public double i_TLC;

    public int i_TOC;

    public double i_TOL;

    public double i_TN;

    public int i_NET;

    public int i_DS;

    public int i_OV;

    public int i_FI;

    public int i_FCV;

    public int i_FCOF;

    public int i_OP;

    public float i_CR;
};
