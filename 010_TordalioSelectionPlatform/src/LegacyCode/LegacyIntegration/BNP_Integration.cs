using BelraNex;
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Utils;

namespace Tordalio.Selection.Platform.LegacyCode.LegacyIntegration;

/// <summary>
/// The platform's door to the legacy motor functions (BNP) of the native calculation library,
/// reached through BelraNex's GalriRio wrapper. The nameplate (.dat) files are read from
/// <see cref="PathConstants.BnpDatFilesPath"/> below the application folder.
/// </summary>
public static class BNP_Integration
{
    private static readonly GalriRio.GalriRio Legacy = new();

    private static string NameplatePath =>
        Path.Combine(AppContext.BaseDirectory, PathConstants.BnpDatFilesPath.Replace('\\', Path.DirectorySeparatorChar));

    /// <summary>
    /// Standard motor of a compressor type for a motor frequency code (1 = 50 Hz, 2 = 60 Hz,
    /// 3 = 50 Hz UL, 4 = 60 Hz UL).
    /// </summary>
    public static BNP_Standard_Output BNP_Standard(BNP_Standard_Input input)
    {
        input.i_NPath = NameplatePath;
        return Legacy.BNP_Standard(input);
    }

    /// <summary>
    /// As above, for the type name as the legacy library knows it: with the oil suffix of the
    /// refrigerant, when there is one.
    /// </summary>
    public static BNP_Standard_Output BNP_Standard(BNP_Standard_Input input, RefrigerantData refrigerant)
    {
        input.i_Typ = WithOilSuffix(input.i_Typ, refrigerant);
        return BNP_Standard(input);
    }

    /// <summary>
    /// Technical data (currents, windings) of the chosen motor. A motor id of 100/200/300/400
    /// names no specific motor, only the frequency code (id / 100): the standard motor of that
    /// code is looked up first.
    /// </summary>
    public static BNP_TechData_Output GetMotorTechData(string productName, CompressorData compressor, ElectricityGrid electricGrid)
    {
        var motorNumber = compressor.Motor.MotorId;
        var motorDesign = (int)compressor.Motor.Winding;
        var operatingVoltage = electricGrid.Voltage;

        if (compressor.Motor.IsMotorIdNotSpecificMotor)
        {
            var standard = BNP_Standard(new BNP_Standard_Input
            {
                i_Typ = productName,
                i_Freq = compressor.Motor.MotorId / 100
            });

            if (standard.result != 0)
            {
                return new BNP_TechData_Output { result = standard.result };
            }

            motorNumber = standard.o_Number;
            motorDesign = standard.o_Design;
            if (operatingVoltage == 0)
            {
                operatingVoltage = standard.o_OpVolt;
            }
        }

        return Legacy.BNP_TechData(new BNP_TechData_Input
        {
            i_NPath = NameplatePath,
            i_Typ = productName,
            i_Number = motorNumber,
            i_Design = motorDesign,
            i_OpVolt = operatingVoltage
        });
    }

    public static BNP_TechData_Output GetMotorTechData(string productName, CompressorData compressor, ElectricityGrid electricGrid, RefrigerantData refrigerant) =>
        GetMotorTechData(WithOilSuffix(productName, refrigerant), compressor, electricGrid);

    private static string WithOilSuffix(string productName, RefrigerantData refrigerant) =>
        refrigerant.OilSuffix is { } suffix && !productName.EndsWith(suffix) ? productName + suffix : productName;
}
