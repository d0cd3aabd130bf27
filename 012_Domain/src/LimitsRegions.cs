/*
 * Stores one limit region: its type identifier plus a point list that is persisted through a JSON
 * text property, while the parsed type and the point list itself stay unmapped.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using System.Text.Json;
using Domain.Extensions;
using Domain.Limits;

namespace Domain.Models.BriroLixEntities;

public class LimitsRegions
{
    [Key]
    public int Id { get; set; }
    public int LimitsDataId { get; set; }
    public string TypeIdentifier { get; set; } = string.Empty;
    [NotMapped]
    public RegionType Type => RegionTypeParser.Parse(TypeIdentifier);
    [NotMapped]
    public string RegionType => TypeIdentifier;
    [IgnoreDataMember]
    public string PointsJson
    {
        get => JsonSerializer.Serialize(Points);
        // JSON "null" yields a null list, which is swapped for an empty list so Points is never
        // null after assignment.
        set => Points = JsonSerializer.Deserialize<List<Point>>(value) ?? new List<Point>();
    }

    /// <summary>
    /// Kept only in memory; PointsJson carries its contents to and from storage.
    /// </summary>
    [NotMapped]
    public List<Point> Points { get; set; } = new();
}
