/*
 * Links one coefficient row to its coefficient sets through foreign key and navigation pairs. The
 * lambda, specific power and current sets are required: each has an int key and a navigation
 * declared non-null. Every other set is optional, with a nullable key and navigation. The
 * per-step, mechanical and oil volume flow rows are collections. Navigations set to null! stay
 * null until the data layer loads or assigns them, so dereferencing them on an entity built by
 * hand throws.
 */
using Domain.Models.BriroLixEntities.ProductCoefficients;
using Domain.Models.SharedEntities;

namespace Domain.Models.BriroLixEntities;

/// <summary>
/// The coefficient sets of one product and refrigerant; each set may be shared by several rows.
/// </summary>
public class Coefficients
{
    public int Id { get; set; }
    public bool IsDeleted { get; set; }

    /// <summary>
    /// Required: the key is not nullable, so every row must reference a lambda set. The null! on
    /// the navigation below only silences the nullable warning and does not load anything.
    /// </summary>
    public int LambdaCoefficientId { get; set; }
    public virtual LambdaCoefficient LambdaCoefficient { get; set; } = null!;
    public int SpecificPowerCoefficientId { get; set; }
    public virtual SpecificPowerCoefficient SpecificPowerCoefficient { get; set; } = null!;
    public int CurrentCoefficientId { get; set; }
    public virtual CurrentCoefficient CurrentCoefficient { get; set; } = null!;

    /// <summary>
    /// From here on each set is optional. A null key means the row has no such correction, so
    /// callers must check the navigation for null before use.
    /// </summary>
    public int? SuperheatCoefficientId { get; set; }
    public virtual SuperheatCoefficient? SuperheatCoefficient { get; set; }
    public int? LambdaFICoefficientId { get; set; }
    public virtual LambdaFICoefficient? LambdaFICoefficient { get; set; }
    public int? PowerOilPumpCoefficientId { get; set; }
    public virtual PowerOilPumpCoefficient? PowerOilPumpCoefficient { get; set; }
    public int? LiEcoCoefficientId { get; set; }
    public virtual LiEcoCoefficient? LiEcoCoefficient { get; set; }
    public int? PowerFICoefficientId { get; set; }
    public virtual PowerFICoefficient? PowerFICoefficient { get; set; }
    /// <summary>
    /// This pair drops the Coefficient suffix that the other pairs use. The key still matches its
    /// navigation name, AsyncMotorWithInverter plus Id.
    /// </summary>
    public int? AsyncMotorWithInverterId { get; set; }
    public virtual AsyncMotorWithInverterData? AsyncMotorWithInverter { get; set; }
    public int? OilCoolerCoefficientId { get; set; }
    public virtual OilCoolerCoefficient? OilCoolerCoefficient { get; set; }
    public int? LambdaCRFactorCoefficientId { get; set; }
    public virtual LambdaCRFactorCoefficient? LambdaCRFactorCoefficient { get; set; }
    public int? PowerCRFactorCoefficientId { get; set; }
    public virtual PowerCRFactorCoefficient? PowerCRFactorCoefficient { get; set; }
    public int? CSLambdaFICoefficientId { get; set; }
    public virtual CSLambdaFICoefficient? CSLambdaFICoefficient { get; set; }
    public int? CSPowerFICoefficientId { get; set; }
    public virtual CSPowerFICoefficient? CSPowerFICoefficient { get; set; }
    public int? TranscriticalPowerCoefficientId { get; set; }
    public virtual TranscriticalPowerCoefficient? TranscriticalPowerCoefficient { get; set; }
    public int? TranscriticalMassFlowCoefficientId { get; set; }
    public virtual TranscriticalMassFlowCoefficient? TranscriticalMassFlowCoefficient { get; set; }

    /// <summary>
    /// One row per capacity regulation step.
    /// </summary>
    public virtual ICollection<PowerCRCoefficient> PowerCRCoefficients { get; set; } = new List<PowerCRCoefficient>();
    /// <summary>
    /// The collections start as empty lists, so a new entity can be filled without a null check.
    /// </summary>
    public virtual ICollection<MechanicalCRCoefficient> MechanicalCRCoefficients { get; set; } = new List<MechanicalCRCoefficient>();
    /// <summary>
    /// The name is singular, but the property holds many rows.
    /// </summary>
    public virtual ICollection<OilVolumeFlowCoefficient> OilVolumeFlowCoefficient { get; set; } = new List<OilVolumeFlowCoefficient>();
}
