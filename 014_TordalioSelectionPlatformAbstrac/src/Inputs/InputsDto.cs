/*
 * Declares flat input shapes. One is an abstract base record whose prefixed fields derived records
 * inherit. The other is a small record for a technical-data query keyed by a required type string.
 * Text fields and the product-type array default to empty rather than null, and numeric and flag
 * fields default to zero or false.
 */
using System.Runtime.CompilerServices;
using Domain.Models;

namespace Tordalio.Selection.Platform.Abstractions.Inputs;

/// <summary>
/// Only derived records can be created. Record equality compares i_ProductTypes by array reference,
/// not by its contents.
/// </summary>
public abstract record InputsDto
{
    public string ModuleId { get; set; } = string.Empty;
    public string i_RPath { get; set; } = string.Empty;
    public string i_NPath { get; set; } = string.Empty;
    public int i_Flags { get; set; }
    public int i_Serie { get; set; }
    public int i_Method { get; set; }
    public string[] i_ProductTypes { get; set; } = [];
    public int i_CC { get; set; }
    public string i_Ref { get; set; } = string.Empty;
    public double i_Q { get; set; }
    public double i_T0 { get; set; }
    public double i_TC { get; set; }
    public double i_TS { get; set; }
    public double i_TL { get; set; }
    public double i_TN { get; set; }
    public int i_NET { get; set; }
    public int i_DS { get; set; }
    public int i_OV { get; set; }
    public int i_FI { get; set; }
    public int i_FCV { get; set; }
    public int i_FCOF { get; set; }
    public int i_OP { get; set; }
    public float i_CR { get; set; }
    public bool i_IsUL { get; set; }
}

public record TechDataInputDto
{
    /// <summary>
    /// An object initializer must set this value, while i_CC and i_Net fall back to zero.
    /// </summary>
    public required string i_Typ { get; init; }
    public int i_CC { get; init; }
    public int i_Net { get; init; }
}
