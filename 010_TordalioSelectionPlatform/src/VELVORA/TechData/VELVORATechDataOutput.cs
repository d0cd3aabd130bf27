using System.Text.Json.Serialization;
using Domain.Utils;

namespace Tordalio.Selection.Platform.VELVORA.TechData;

/// <summary>
/// Output is carried as a record with init-only members, so a built instance is not changed
/// afterwards; all three members are required and excluded from JSON serialization.
/// </summary>
public record VELVORATechDataOutput
{
    /// <summary>
    /// The error code.
    /// </summary>
    /// <value>0: no error; 100: compressor could not be selected; &gt;=200: other errors.</value>
    [JsonIgnore]
    public required int ErrorCode { get; init; }

    /// <summary>
    /// A flag indicating whether the selected product is a tandem.
    /// </summary>
    [JsonIgnore]
    public required bool IsProductTandem { get; init; }

    /// <summary>
    /// The maximum power consumption [kW]
    /// </summary>
    [JsonIgnore]
    public required double MaxPowerConsumption { get; init; }
}
