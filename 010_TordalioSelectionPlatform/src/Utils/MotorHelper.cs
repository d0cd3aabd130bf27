/*
 * Turns grid and motor settings into BNP_Integration inputs and compares its standard-motor answer
 * with the configured motor.
 */
using BelraNex;
using Domain.Models;
using Tordalio.Selection.Platform.LegacyCode.LegacyIntegration;
using Tordalio.Selection.Platform.Abstractions.Inputs;

namespace Tordalio.Selection.Platform.Utils;

public static class MotorHelper
{
    // See VB function: Function GMS_Zahl(i_Freq As Integer, ul As Boolean) As Integer
    public static int GetMotorFrequency(GridFrequency freq, bool isUL)
    {
        // A grid value of 50 gives 1, or 3 with UL; 60 gives 2, or 4 with UL; any other value
        // throws.
        switch ((int)freq)
        {
            case 50 when isUL:
                return 3;
            case 50:
                return 1;
            case 60 when !isUL:
                return 2;
            case 60:
                return 4;
            default:
                throw new NotImplementedException();
        }
    }


    public static bool IsMotorStandard(APIinput input)
    {
        // Only the first product is checked, and no products means false.
        var product = input.Products.FirstOrDefault();
        if (product == null) return false;

        var motor = input.CompressorData.Motor;
        var bnpInput = new BNP_Standard_Input
        {
            i_Freq = GetMotorFrequency(input.ElectricGrid.Frequency, input.CompressorData.Motor.IsUL),
            i_Typ = product.ProductName
        };

        var bnpOutput = BNP_Integration.BNP_Standard(bnpInput);

        // Standard only when o_Number equals MotorId and o_Design equals the winding's integer
        // value.
        return bnpOutput.o_Number.Equals(motor.MotorId) &&
               bnpOutput.o_Design.Equals((int)motor.Winding);
    }
}
