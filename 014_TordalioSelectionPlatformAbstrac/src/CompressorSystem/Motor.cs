using Domain.Models;

namespace Tordalio.Selection.Platform.Abstractions.CompressorSystem;

public record Motor
{
    /// <summary>
    /// Identifies the motor to choose. Including motor identifiers above 1000 referring to system data
    /// See SourceData_Motordata.pd_mt
    /// </summary>
    public int MotorId { get; set; } = 0;

    /// <summary>
    /// These four ids are placeholders rather than one concrete motor; any other id, including 0,
    /// is false.
    /// </summary>
    public bool IsMotorIdNotSpecificMotor => MotorId is 100 or 200 or 300 or 400;

    public WindingType Winding { get; set; } = default;

    public bool IsUL { get; set; } = default;
}
