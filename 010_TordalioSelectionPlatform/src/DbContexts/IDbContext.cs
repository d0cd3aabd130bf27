/*
 * Abstracts the Entity Framework Core context as DbSet properties, one per entity type. The sets
 * cover products, refrigerants, oils and their compressor relations, limits data, capacity
 * regulation records, per-product hint assignments and many families of product coefficient
 * tables. Consumers query through these sets rather than through a concrete context type.
 */
using Microsoft.EntityFrameworkCore;
using Domain.Models.BriroLixEntities;
using Domain.Models.BriroLixEntities.ProductCoefficients.RelationAware;
using Domain.Models.SharedEntities;

namespace Tordalio.Selection.Platform.DbContexts
{
    public interface IDbContext
    {
        /// <summary>
        /// Every set has a public setter, which EF Core needs in order to initialize DbSet
        /// properties on a DbContext.
        /// </summary>
        DbSet<Product> Products { get; set; }
        DbSet<Refrigerant> Refrigerants { get; set; }
        /// <summary>
        /// The general Coefficients set sits beside the specialized coefficient sets that follow,
        /// each of which is queried separately.
        /// </summary>
        DbSet<Coefficients> Coefficients { get; set; }
        DbSet<LambdaCoefficient> LambdaCoefficients { get; set; }
        DbSet<CurrentCoefficient> CurrentCoefficients { get; set; }
        DbSet<SpecificPowerCoefficient> SpecificPowerCoefficients { get; set; }
        DbSet<SuperheatCoefficient> SuperheatCoefficients { get; set; }
        DbSet<AsyncMotorWithInverterData> AsyncMotorWithInverterData { get; set; }
        DbSet<LambdaFICoefficient> LambdaFICoefficients { get; set; }
        DbSet<PowerOilPumpCoefficient> PowerOilPumpCoefficients { get; set; }
        DbSet<OilVolumeFlowCoefficient> OilVolumeFlowCoefficients { get; set; }
        DbSet<PowerCRCoefficient> PowerCRCoefficients { get; set; }
        DbSet<PowerFICoefficient> PowerFICoefficients { get; set; }
        DbSet<SpeedQNFactorCoefficient> SpeedQNFactorCoefficients { get; set; }
        DbSet<SpeedPNFactorCoefficient> SpeedPNFactorCoefficients { get; set; }
        DbSet<MechanicalCRCoefficient> MechanicalCRCoefficients { get; set; }
        DbSet<Oil> Oils { get; set; }
        DbSet<OilCompressorRelation> OilCompressorRelations { get; set; }
        DbSet<LimitsData> LimitsData { get; set; }
        DbSet<CapacityRegulation> CapacityRegulations { get; set; }
        DbSet<CRProductInformation> CRProductInformation { get; set; }
        /// <summary>
        /// Hint assignments per product are split into two sets by position, first and second.
        /// </summary>
        DbSet<FirstPositionHintsForProduct> FirstPositionHintsForProducts { get; set; }
        DbSet<SecondPositionHintsForProduct> SecondPositionHintsForProducts { get; set; }
    }
}
