using System.ComponentModel.DataAnnotations;

namespace Domain.Models.TechDataEntities;

/// <summary>
/// Represents the 'TechData'-class of the *.mdb – Database.
/// </summary>

public class TechData
{
    /// <value>
    /// Primary key column
    /// </value>
    [Key] public required string ProductName
    {
        // Init-only, so the key cannot change once the object has been created.
        get;init;
    }
    
    /// <value>
    /// Selected attribute that is NOT a primary key or allowed to be null
    /// </value>
    public required double MaxPowerConsumptionAt50Hz
    {
        get;
        init;
    }
}
