using Domain.Models;

namespace Tordalio.Selection.Platform.Abstractions.CompressorSystem;

/// <summary>
/// Configuration for the compressor system
/// </summary>
public record SystemConfig
{
  /// <summary>
  /// The system mode
  /// </summary>
  public SystemMode SystemMode { get; set; }

  /// <summary>
  /// The heat transfer fluid
  /// </summary>
  public HeatTransferFluid HeatTransferFluid { get; set; }

  /// <summary>
  /// Indicates if calculation should include condenser fan
  /// </summary>
  public CalcWithFan CalcWithFan { get; set; }

  /// <summary>
  /// The pressure drop in the system
  /// </summary>
  public SystemPressureDrop SystemPressureDrop { get; set; }

  /// <summary>
  /// The operating mode of the system
  /// </summary>
  public OperatingMode OperatingMode { get; set; }

  /// <summary>
  /// Module identifier version
  /// </summary>
  public string? Module { get; set; } = "";

}
