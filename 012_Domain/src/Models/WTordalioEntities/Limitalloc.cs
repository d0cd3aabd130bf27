/*
 * Plain data holder for allocation rows; Modul, Ref and both unit-specific limit ids must be set
 * at construction, while the remaining text columns may stay null.
 */
namespace Domain.Models.WTordalioEntities;

/// <summary>
/// Represents Alloc Infos derived from the Limit-xml files.
/// </summary>
public class Limitalloc
{
    public required string Modul { get; set; }
    public required string Ref { get; set; }
    public int Allocid { get; set; }
    /// <summary>
    /// Paired with LimitidIp, one value per unit system, as are ConditionSi and ConditionIp.
    /// </summary>
    public required string LimitidSi { get; set; }
    public required string LimitidIp { get; set; }
    public string? Limitclass { get; set; }
    public string? Usergrp { get; set; }
    public string? Opmode { get; set; }
    public int Cr { get; set; }
    public int Crstep { get; set; }
    public string? Title { get; set; }
    public string? Limitid { get; set; }
    public string? ConditionSi { get; set; }
    public string? ConditionIp { get; set; }
    public string? Note { get; set; }
}
