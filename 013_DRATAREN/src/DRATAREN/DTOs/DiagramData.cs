/*
 * Database entity for one diagram, holding lookup fields copied from a DiagramMapping plus the
 * regions computed from its file. The region list is not mapped; CustomDiagramRegionJson gives it
 * a string form that rebuilds the list when set. Equality uses the same six fields as the unique
 * index in LimitsDbContext, which lets a HashSet drop duplicates before saving.
 */
using System.Text.Json;

namespace DRATAREN.DTOs;

using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

public sealed class DiagramData
{
    public DiagramData()
    {
    }

    public DiagramData(DiagramMapping diagramMapping, List<CustomDiagramRegion> CustomDiagramRegions)
    {
        Compressor = diagramMapping.Compressor;
        Refrigerant = diagramMapping.Refrigerant;
        OpMode = diagramMapping.OpMode;
        // CR and Title are copied but take no part in equality, so two mappings that differ only
        // there count as one.
        CR = diagramMapping.CR;
        CrStep = diagramMapping.CrStep;
        Title = diagramMapping.Title;
        UserGroup = diagramMapping.UserGroup;
        DiagramFilenameId = diagramMapping.DiagramId;
        this.CustomDiagramRegions = CustomDiagramRegions;
    }

    [Key] public int Id { get; set; }

    public string? Compressor { get; set; }

    public string? Refrigerant { get; set; }
    public string? OpMode { get; set; }
    public int CR { get; set; }
    public int CrStep { get; set; }
    public string? Title { get; set; }

    public string? UserGroup { get; set; }

    public string DiagramFilenameId { get; set; }

    [NotMapped] public List<CustomDiagramRegion> CustomDiagramRegions { get; set; }

    [IgnoreDataMember]
    public string CustomDiagramRegionJson
    {
        get => JsonSerializer.Serialize(CustomDiagramRegions);
        // The JSON text null deserializes to null, and is replaced here by an empty list so the
        // property is never null after a set.
        set => CustomDiagramRegions = JsonSerializer.Deserialize<List<CustomDiagramRegion>>(value) ?? new List<CustomDiagramRegion>();
    }

    public override bool Equals(object obj)
    {
        return obj is DiagramData data &&
               this.DiagramFilenameId == data.DiagramFilenameId &&
               this.Refrigerant == data.Refrigerant &&
               this.Compressor == data.Compressor &&
               this.OpMode == data.OpMode &&
               this.UserGroup == data.UserGroup &&
               this.CrStep == data.CrStep;
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(
            DiagramFilenameId,
            Refrigerant,
            Compressor,
            OpMode,
            UserGroup,
            CrStep
        );
    }
}
