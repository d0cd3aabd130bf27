using System;
using Domain.Models;

namespace Tordalio.Selection.Platform.Abstractions.CompressorSystem;

/// <summary>
/// Represents the settings for a compressor system
/// </summary>
public record Settings
{
   /// <summary>
   /// Unit system to use
   /// </summary>
   public UnitSystem UnitSystem { get; set; }
   
   /// <summary>
   /// User mode
   /// </summary>
   public UserMode UserMode { get; set; }
   
   /// <summary>
   /// Application limits
   /// </summary>
   [Obsolete("This setting is not considered. BIM or OEM UserMode should be used for extended application range(limits)")]
   public ApplicationLimits ApplicationLimits { get; set; }

}
