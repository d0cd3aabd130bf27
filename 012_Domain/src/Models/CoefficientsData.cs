/*
 * Groups the coefficient sets for one product in public fields; the first four must be given when
 * the object is created, and all other sets are optional and stay null unless assigned.
 */
using System.Collections.Generic;
using Domain.Limits;
using Domain.Models.SharedEntities;
using Domain.Models.BriroLixEntities.ProductCoefficients;

namespace Domain.Models;

public class CoefficientsData
{
    /// <summary>
    /// With the required modifier, an object initializer must set this field and the next three, or
    /// the code does not compile.
    /// </summary>
    public required string ProductName;
    public required LambdaCoefficient LambdaCoefficient;
    public required SpecificPowerCoefficient SpecificPowerCoefficient;
    public required CurrentCoefficient CurrentCoefficient;
    public SuperheatCoefficient? SuperheatCoefficient;
    public AsyncMotorWithInverterData? AsyncMotorCoefficient = null;
    public LambdaFICoefficient? LambdaFICoefficient = null;
    public PowerOilPumpCoefficient? PowerOilPumpCoefficient=null;
    public IEnumerable<PowerCRCoefficient>? PowerCRCoefficient = null;
    public PowerFICoefficient? PowerFICoefficient = null;

}
