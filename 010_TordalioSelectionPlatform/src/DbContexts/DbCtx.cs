/*
 * Builds the Entity Framework Core model for product selection data. DbCtx exposes one set per
 * table and turns on lazy-loading proxies. OnModelCreating sets keys, column lengths, text
 * conversions and relationships for products, refrigerants, coefficient sets, oils, operating
 * limits and capacity regulation. Product and Refrigerant meet in ProductRefrigerant, which owns
 * one Coefficients row and a list of LimitsData, and Coefficients points at many separate
 * coefficient tables. Coefficient tables keyed by more than an Id link to Coefficients through
 * explicit join entities with composite foreign keys. At the end, static seeders add Oil,
 * OilCompressorRelation and CRProductInformation data to the same ModelBuilder.
 */
namespace Tordalio.Selection.Platform.DbContexts;

using Converters;
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Domain.Models.SharedEntities;
using Microsoft.EntityFrameworkCore;

#region Using statements

using Domain.Models.BriroLixEntities.ProductCoefficients;
using Domain.Models.BriroLixEntities.ProductCoefficients.RelationAware;
using Seeders;

#endregion 

/// <summary>
/// Context used through IDbContext. Every entity reachable from a DbSet below is configured in
/// OnModelCreating, and that configuration decides the schema that migrations produce.
/// </summary>
public class DbCtx : DbContext, IDbContext
{
    /// <summary>
    /// Options usually arrive from dependency injection with the provider and connection already
    /// chosen. OnConfiguring then adds lazy loading on top of them.
    /// </summary>
    public DbCtx(DbContextOptions<DbCtx> options) : base(options)
    {
    }

    /// <summary>
    /// By EF Core convention, a DbSet property name becomes the default table name, so renaming one
    /// of these sets renames its table in the next migration.
    /// </summary>
    public virtual DbSet<Product> Products { get; set; }

    public virtual DbSet<Refrigerant> Refrigerants { get; set; }

    public virtual DbSet<Coefficients> Coefficients { get; set; }

    public virtual DbSet<LambdaCoefficient> LambdaCoefficients { get; set; }

    public virtual DbSet<LambdaCRFactorCoefficient> LambdaCRFactorCoefficient { get; set; }

    public virtual DbSet<CurrentCoefficient> CurrentCoefficients { get; set; }

    public virtual DbSet<SpecificPowerCoefficient> SpecificPowerCoefficients { get; set; }

    public virtual DbSet<SuperheatCoefficient> SuperheatCoefficients { get; set; }

    public virtual DbSet<AsyncMotorWithInverterData> AsyncMotorWithInverterData { get; set; }

    public virtual DbSet<LambdaFICoefficient> LambdaFICoefficients { get; set; }

    public virtual DbSet<PowerOilPumpCoefficient> PowerOilPumpCoefficients { get; set; }

    public virtual DbSet<OilVolumeFlowCoefficient> OilVolumeFlowCoefficients { get; set; }

    public virtual DbSet<PowerCRCoefficient> PowerCRCoefficients { get; set; }

    public virtual DbSet<PowerFICoefficient> PowerFICoefficients { get; set; }

    public virtual DbSet<SpeedQNFactorCoefficient> SpeedQNFactorCoefficients { get; set; }

    public virtual DbSet<SpeedPNFactorCoefficient> SpeedPNFactorCoefficients { get; set; }

    public virtual DbSet<LiEcoCoefficient> LiEcoCoefficient { get; set; }

    public virtual DbSet<MechanicalCRCoefficient> MechanicalCRCoefficients { get; set; }

    public virtual DbSet<OilCoolerCoefficient> OilCoolerCoefficients { get; set; }

    public virtual DbSet<PowerCRFactorCoefficient> PowerCRFactorCoefficient { get; set; }

    public virtual DbSet<Oil> Oils { get; set; }

    public virtual DbSet<OilCompressorRelation> OilCompressorRelations { get; set; }

    public virtual DbSet<LimitsData> LimitsData { get; set; }

    public virtual DbSet<LimitsRegions> LimitsRegions { get; set; }

    public virtual DbSet<CapacityRegulation> CapacityRegulations { get; set; }

    public virtual DbSet<CRProductInformation> CRProductInformation { get; set; }

    public virtual DbSet<FirstPositionHintsForProduct> FirstPositionHintsForProducts { get; set; }

    public virtual DbSet<SecondPositionHintsForProduct> SecondPositionHintsForProducts { get; set; }

    public virtual DbSet<ProductRefrigerant> ProductRefrigerants { get; set; }

    public virtual DbSet<CoefficientsPowerCRCoefficient> CoefficientsPowerCRCoefficient { get; set; }

    public virtual DbSet<CoefficientsMechanicalCRCoefficient> CoefficientsMechanicalCRCoefficient { get; set; }

    public virtual DbSet<CoefficientsOilVolumeFlowCoefficient> CoefficientsOilVolumeFlowCoefficient { get; set; }

    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
    {
        // With lazy-loading proxies, navigation properties load from the database on first access.
        // This works only while the context is still alive, and the proxies need the entity types
        // to be non-sealed with virtual navigations.
        optionsBuilder.UseLazyLoadingProxies();
    }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        // Product rows get a store-generated integer-style Id on insert. Callers must not set Id
        // themselves when adding a new product.
        modelBuilder.Entity<Product>(entity =>
        {
            entity.HasKey(p => p.Id);

            entity.Property(p => p.Id)
                  .ValueGeneratedOnAdd();

            // Series goes through the custom SeriesConverter before it reaches the column. Queries
            // that filter on Series compare against the converted value, so any change to the
            // converter changes how stored rows match.
            entity.Property(p => p.Series)
                  .HasConversion(Converters.SeriesConverter)
                  .HasMaxLength(50);

            // These boolean flags get a database default of false. A row inserted without the
            // column, for example by raw SQL, reads back as false rather than failing.
            entity.Property(p => p.IsDeleted).HasDefaultValue(false);

            entity.Property(p => p.UpdatedByDbGUI).IsRequired().HasDefaultValue(false);

            entity.Property(p => p.SeriesCode)
                  .HasMaxLength(50);

            entity.Property(p => p.SupportCapacityCalc).HasDefaultValue(false);

            entity.Property(p => p.NominalDisplacement);

            entity.Property(p => p.Module)
                  .HasMaxLength(50);

            entity.Property(p => p.MaxPowerConsumptionAt50Hz);

            entity.Property(p => p.ProductName)
                  .HasMaxLength(50);

            // FIType is stored as its string form instead of the type's default column type,
            // capped at 50 characters.
            entity.Property(p => p.FIType)
                  .HasConversion<string>()
                  .HasMaxLength(50);

            // Many products can share one CapacityRegulation row. Whether the link is optional
            // follows from whether CapacityRegulationId is nullable.
            entity.HasOne(p => p.CapacityRegulation)
                  .WithMany()
                  .HasForeignKey(p => p.CapacityRegulationId);

            // PartialMotorVersionRegionType has no column. It is never saved or loaded and only
            // holds what entity code assigns at runtime.
            entity.Ignore(p => p.PartialMotorVersionRegionType);
        });

        modelBuilder.Entity<Refrigerant>(entity =>
        {
            // Refrigerants use their Code as a natural key, which is not generated. Every foreign
            // key that points here (ProductRefrigerant.RefrigerantCode) is also limited to 50
            // characters, so the two columns match.
            entity.HasKey(r => r.Code);

            entity.Property(r => r.Code)
                  .HasMaxLength(50);

            entity.Property(r => r.HasSuperheatFactor).HasDefaultValue(false);
        });

        // A Coefficients row gathers one reference to each single-row coefficient table through
        // many-to-one links. It also holds three many-to-many lists for the coefficient tables
        // that have composite keys.
        modelBuilder.Entity<Coefficients>(entity =>
        {
            entity.HasKey(c => c.Id);

            entity.Property(c => c.Id)
                  .ValueGeneratedOnAdd();

            entity.Property(c => c.IsDeleted).HasDefaultValue(false);

            // WithMany() without an inverse lets several Coefficients rows reuse the same
            // LambdaCoefficient row. The same pattern repeats for each single-valued coefficient
            // below.
            entity.HasOne(c => c.LambdaCoefficient)
                  .WithMany()
                  .HasForeignKey(c => c.LambdaCoefficientId);

            entity.HasOne(c => c.SpecificPowerCoefficient)
                  .WithMany()
                  .HasForeignKey(c => c.SpecificPowerCoefficientId);

            entity.HasOne(c => c.CurrentCoefficient)
                  .WithMany()
                  .HasForeignKey(c => c.CurrentCoefficientId);

            entity.HasOne(c => c.SuperheatCoefficient)
                  .WithMany()
                  .HasForeignKey(c => c.SuperheatCoefficientId);

            entity.HasOne(c => c.LambdaFICoefficient)
                  .WithMany()
                  .HasForeignKey(c => c.LambdaFICoefficientId);

            entity.HasOne(c => c.PowerOilPumpCoefficient)
                  .WithMany()
                  .HasForeignKey(c => c.PowerOilPumpCoefficientId);

            entity.HasOne(c => c.LiEcoCoefficient)
                .WithMany()
                .HasForeignKey(c => c.LiEcoCoefficientId);

            entity.HasOne(c => c.PowerFICoefficient)
                  .WithMany()
                  .HasForeignKey(c => c.PowerFICoefficientId);

            entity.HasOne(c => c.AsyncMotorWithInverter)
                  .WithMany()
                  .HasForeignKey(c => c.AsyncMotorWithInverterId);

            entity.HasOne(c => c.OilCoolerCoefficient)
                  .WithMany()
                  .HasForeignKey(c => c.OilCoolerCoefficientId);

            entity.HasOne(c => c.LambdaCRFactorCoefficient)
                .WithMany()
                .HasForeignKey(c => c.LambdaCRFactorCoefficientId);

            entity.HasOne(c => c.PowerCRFactorCoefficient)
                  .WithMany()
                  .HasForeignKey(c => c.PowerCRFactorCoefficientId);

            // PowerCR Coefficients with unique key
            entity.HasMany(e => e.PowerCRCoefficients).WithMany().UsingEntity<CoefficientsPowerCRCoefficient>(
                j => j
                    .HasOne<PowerCRCoefficient>()
                    .WithMany()
                    .HasForeignKey(x => new { x.PowerCRCoefficientId, x.PowerCRCoefficientCapacityRegulation }), // Composite FK
                j => j
                    .HasOne<Coefficients>()
                    .WithMany()
                    .HasForeignKey(x => x.CoefficientsId), // Separate FK for the other side
                j =>
                {
                    // The join key adds CoefficientsId to both columns of the PowerCRCoefficient
                    // key (Id, CapacityRegulation). For example, if Coefficients 7 links to
                    // PowerCRCoefficient rows (1, A) and (1, B), that gives join rows (7, 1, A)
                    // and (7, 1, B). EF matches composite foreign key properties to the principal
                    // key by position, so the order inside the new { } must follow the principal
                    // key order.
                    j.HasKey(x => new
                    {
                        x.CoefficientsId,
                        x.PowerCRCoefficientId,
                        x.PowerCRCoefficientCapacityRegulation
                    }); // Composite primary key
                }
            );

            // MechanicalCR Coefficients with unique key
            entity.HasMany(e => e.MechanicalCRCoefficients).WithMany().UsingEntity<CoefficientsMechanicalCRCoefficient>(
                j => j
                    .HasOne<MechanicalCRCoefficient>()
                    .WithMany()
                    .HasForeignKey(x => new
                    {
                        x.MechanicalCRCoefficientId,
                        x.MechanicalCRCoefficientRefrigerant,
                        x.MechanicalCRCoefficientCapacityRegulation
                    }), // Composite FK
                j => j
                    .HasOne<Coefficients>()
                    .WithMany()
                    .HasForeignKey(x => x.CoefficientsId), // Separate FK for the other side
                j =>
                {
                    // MechanicalCRCoefficient is keyed by (Id, Refrigerant, CapacityRegulation),
                    // so the join row needs all three plus CoefficientsId. The same Id may appear
                    // once per refrigerant and capacity regulation pair.
                    j.HasKey(x => new
                    {
                        x.CoefficientsId,
                        x.MechanicalCRCoefficientId,
                        x.MechanicalCRCoefficientRefrigerant,
                        x.MechanicalCRCoefficientCapacityRegulation
                    }); // Composite primary key
                }
            );

            // OilVolumeFlow Coefficients with unique key
            entity.HasMany(e => e.OilVolumeFlowCoefficient).WithMany().UsingEntity<CoefficientsOilVolumeFlowCoefficient>(
                j => j
                    .HasOne<OilVolumeFlowCoefficient>()
                    .WithMany()
                    .HasForeignKey(x => new
                    {
                        x.OilVolumeFlowCoefficientId,
                        x.OilVolumeFlowCoefficientCapacityRegulation
                    }), // Composite FK
                j => j
                    .HasOne<Coefficients>()
                    .WithMany()
                    .HasForeignKey(x => x.CoefficientsId), // Separate FK for the other side
                j =>
                {
                    // Same pattern as the PowerCR join: OilVolumeFlowCoefficient has the two-part
                    // key (Id, CapacityRegulation), so the join key has three parts.
                    j.HasKey(x => new
                    {
                        x.CoefficientsId,
                        x.OilVolumeFlowCoefficientId,
                        x.OilVolumeFlowCoefficientCapacityRegulation
                    }); // Composite primary key
                }
            );

        });

        modelBuilder.Entity<LambdaCoefficient>(entity =>
        {
            entity.HasKey(lc => lc.Id);

            entity.Property(lc => lc.Id)
                  .ValueGeneratedOnAdd();
        });

        modelBuilder.Entity<LambdaCRFactorCoefficient>(entity =>
        {
            entity.HasKey(x => x.Id);

            entity.Property(lc => lc.Id)
                .ValueGeneratedOnAdd();

            // Refrigerant here is a plain length-limited string. No relationship to the
            // Refrigerant entity is configured for it.
            entity.Property(x => x.Refrigerant)
                .HasMaxLength(50);
        });

        modelBuilder.Entity<SpecificPowerCoefficient>(entity =>
        {
            entity.HasKey(sc => sc.Id);

            entity.Property(sc => sc.Id)
                  .ValueGeneratedOnAdd();

            // OpMode is stored as text, so the stored value depends on the CLR value's string
            // form. Changing that form leaves existing rows that no longer convert back.
            entity.Property(sc => sc.OpMode)
                  .HasConversion<string>()
                  .HasMaxLength(50);

            entity.Property(sc => sc.Refrigerant)
                  .HasMaxLength(50);
        });

        modelBuilder.Entity<PowerCRFactorCoefficient>(entity =>
        {
            entity.HasKey(pcr => pcr.Id);

            entity.Property(lc => lc.Id)
                  .ValueGeneratedOnAdd();
        });

        modelBuilder.Entity<CurrentCoefficient>(entity =>
        {
            entity.HasKey(cc => cc.Id);

            entity.Property(cc => cc.Id)
                  .ValueGeneratedOnAdd();
        });

        modelBuilder.Entity<SuperheatCoefficient>(entity =>
        {
            entity.HasKey(sc => sc.Id);

            entity.Property(sc => sc.Id)
                  .ValueGeneratedOnAdd();
        });

        modelBuilder.Entity<LambdaFICoefficient>(entity =>
        {
            entity.HasKey(cc => cc.Id);

            // The C# property stays Id, but the column is named DataSetID. Raw SQL and migrations
            // see DataSetID, and LINQ queries use Id.
            entity.Property(cc => cc.Id)
                  .HasColumnName("DataSetID") // Map to the DataSetID column
                  .ValueGeneratedOnAdd();

        });

        modelBuilder.Entity<PowerOilPumpCoefficient>(entity =>
        {
            entity.HasKey(cc => cc.Id);

            entity.Property(cc => cc.Id)
                  .HasColumnName("DataSetID") // Map to the DataSetID column
                  .ValueGeneratedOnAdd();

        });

        modelBuilder.Entity<PowerFICoefficient>(entity =>
        {
            entity.HasKey(cc => cc.Id);

            entity.Property(cc => cc.Id)
                  .HasColumnName("DataSetID") // Map to the DataSetID column
                  .ValueGeneratedOnAdd();

        });

        modelBuilder.Entity<SpeedQNFactorCoefficient>(entity =>
        {
            entity.HasKey(e => e.Id);

            entity.Property(e => e.Id)
                .ValueGeneratedOnAdd();
        });

        modelBuilder.Entity<SpeedPNFactorCoefficient>(entity =>
        {
            entity.HasKey(e => e.Id);

            entity.Property(e => e.Id)
                .ValueGeneratedOnAdd();
        });

        modelBuilder.Entity<AsyncMotorWithInverterData>(entity =>
        {
            entity.HasKey(cc => cc.Id);

            entity.Property(cc => cc.Id)
                  .HasColumnName("DataSetID") // Map to the DataSetID column
                  .ValueGeneratedOnAdd();

        });

        modelBuilder.Entity<PowerCRCoefficient>(entity =>
        {
            // PowerCRCoefficient has no single-column key. The pair (Id, CapacityRegulation)
            // identifies a row, so Id alone may repeat across capacity regulations, and Id is not
            // configured as store-generated here.
            entity.HasKey(item => new
            {
                item.Id,
                item.CapacityRegulation
            });
        });

        modelBuilder.Entity<OilVolumeFlowCoefficient>(entity =>
        {
            entity.HasKey(item => new
            {
                item.Id,
                item.CapacityRegulation
            });
        });

        modelBuilder.Entity<MechanicalCRCoefficient>(entity =>
        {
            // Three-part key, and the order here is the order the join entity's composite foreign
            // key must follow.
            entity.HasKey(item => new
            {
                item.Id,
                item.Refrigerant,
                item.CapacityRegulation
            });

            // Kept at 50 characters, like
            // CoefficientsMechanicalCRCoefficient.MechanicalCRCoefficientRefrigerant, so the join
            // table's foreign key column matches the key part it references.
            entity.Property(pcr => pcr.Refrigerant)
                .HasMaxLength(50);
        });

        modelBuilder.Entity<Oil>(entity =>
        {
            entity.HasKey(o => o.Id);

            // Oil keys are strings that are never generated. Each new Oil, including those added
            // by OilSeeder, must carry its own Id, and OilCompressorRelation.OilId uses the same
            // 50-character limit to match it.
            entity.Property(o => o.Id)
                  .HasMaxLength(50)
                  .ValueGeneratedNever();

            entity.Property(o => o.Abbreviation).HasMaxLength(50);

            entity.Property(o => o.Description).HasMaxLength(50);

            entity.Property(o => o.Name).HasMaxLength(50);
        });

        modelBuilder.Entity<OilCoolerCoefficient>(entity =>
        {
            entity.HasKey(cc => cc.Id);

            entity.Property(cc => cc.Id)
                  .ValueGeneratedOnAdd();
        });

        modelBuilder.Entity<LiEcoCoefficient>(entity =>
        {
            entity.HasKey(cc => cc.Id);

            entity.Property(cc => cc.Id)
                .ValueGeneratedOnAdd();
        });

        modelBuilder.Entity<OilCompressorRelation>(entity =>
        {
            entity.HasKey(ocr => ocr.Id);

            entity.Property(ocr => ocr.Id)
                  .ValueGeneratedOnAdd();

            entity.Property(ocr => ocr.OilId)
                  .HasMaxLength(50);

            entity.Property(ocr => ocr.Series)
                  .HasMaxLength(50);

            entity.Property(ocr => ocr.Module)
                  .HasMaxLength(50);

            entity.Property(ocr => ocr.Refrigerant)
                  .HasMaxLength(50);

            entity.Property(ocr => ocr.OilApplication)
                  .HasMaxLength(50);

            // Each OilCompressorRelation points at one Oil through OilId. An Oil can be referenced
            // by many relations.
            entity.HasOne(ocr => ocr.Oil)
                  .WithMany()
                  .HasForeignKey(ocr => ocr.OilId);
        });

        modelBuilder.Entity<LimitsData>(entity =>
        {
            entity.HasKey(ld => ld.Id);

            entity.Property(ld => ld.Id)
                  .ValueGeneratedOnAdd();

            // Both mode properties are stored as text. OperatingMode here takes part in the
            // composite foreign key to ProductRefrigerant, whose OperatingMode is also converted
            // to string, so the column types line up.
            entity.Property(p => p.UserMode)
                  .HasConversion<string>();

            entity.Property(ld => ld.OperatingMode)
                  .HasConversion<string>();

            entity.Property(p => p.LimitsFilenameId)
                  .HasMaxLength(50);

            // One LimitsData owns a list of LimitsRegions through LimitsDataId. No navigation back
            // to LimitsData is configured on the region side.
            entity.HasMany(ld => ld.LimitsRegions)
                  .WithOne()
                  .HasForeignKey(ld => ld.LimitsDataId);
        });

        modelBuilder.Entity<LimitsRegions>(entity =>
        {
            entity.HasKey(lr => lr.Id);

            entity.Property(lr => lr.Id)
                  .ValueGeneratedOnAdd();

            // Points has no column. Only PointsJson is stored, so region points survive a save and
            // reload only through whatever the entity code writes into and reads from PointsJson.
            entity.Ignore(lr => lr.Points); // Ignore the property due to it being a list of class objects

            // Type has no column either, while TypeIdentifier below is the stored string.
            entity.Ignore(lr => lr.Type);

            entity.Property(lr => lr.TypeIdentifier)
                  .HasMaxLength(50);
            
            // PointsJson is given -1 as its length instead of the 50-character cap used for the
            // other strings.
            entity.Property(lr => lr.PointsJson)
                .HasMaxLength(-1);
        });

        modelBuilder.Entity<CapacityRegulation>(entity =>
        {
            entity.HasKey(cr => cr.Id);

            entity.Property(cr => cr.Id)
                  .ValueGeneratedOnAdd();

            entity.Property(cr => cr.IsDeleted).HasDefaultValue(false);

            // The regulation Type is kept as text. Several CapacityRegulation rows can share one
            // CRProductInformation through CRProductInformationId.
            entity.Property(cr => cr.Type)
                  .HasConversion<string>();

            entity.HasOne(cr => cr.CRProductInformation)
                  .WithMany()
                  .HasForeignKey(cr => cr.CRProductInformationId);
        });

        modelBuilder.Entity<CRProductInformation>(entity =>
        {
            entity.HasKey(pr => pr.Id);

            entity.Property(pr => pr.Id)
                  .ValueGeneratedOnAdd();

            entity.Property(pr => pr.IsDeleted).HasDefaultValue(false);

            // AvailableCapacitySteps is stored through a conversion to string, capped at 50
            // characters.
            entity.Property(item => item.AvailableCapacitySteps)
                .HasConversion<string>()
                .HasMaxLength(50);
        });

        modelBuilder.Entity<FirstPositionHintsForProduct>(entity =>
        {
            // The anonymous member name DataSetID does not rename anything. EF reads only the
            // accessed properties, so the key is (ProductId, RefrigerantCode), which allows one
            // first-position hint per product and refrigerant.
            entity.HasKey(firstPositionHint => new { DataSetID = firstPositionHint.ProductId, firstPositionHint.RefrigerantCode });
            entity.Property(firstPositionHint => firstPositionHint.RefrigerantCode)
                .HasMaxLength(50);
        });

        // Keyed by ProductId alone, so each product can have at most one second-position hint row.
        modelBuilder.Entity<SecondPositionHintsForProduct>().HasKey(secondPositionHint => new { secondPositionHint.ProductId });

        modelBuilder.Entity<ProductRefrigerant>(entity =>
        {
            // One row per product, refrigerant and operating mode. For example, the same product
            // with the same refrigerant in two operating modes gives two rows, each with its own
            // Coefficients and limits.
            entity.HasKey(pr => new { pr.ProductId, pr.RefrigerantCode, pr.OperatingMode });

            entity.Property(pr => pr.RefrigerantCode)
                .HasMaxLength(50);

            entity.Property(pr => pr.OperatingMode)
                .HasConversion<string>();

            // This is the only relationship in the model with navigations on both ends.
            // Product.ProductRefrigerants is filled from these rows.
            entity.HasOne(pr => pr.Product).WithMany(p => p.ProductRefrigerants)
                .HasForeignKey(pr => pr.ProductId);

            entity.HasOne(pr => pr.Refrigerant)
                .WithMany().HasForeignKey(pr => pr.RefrigerantCode);

            // One-to-one with the foreign key on ProductRefrigerant. EF puts a unique index on
            // CoefficientsId, so a Coefficients row can belong to at most one ProductRefrigerant.
            entity.HasOne(pr => pr.Coefficients)
                .WithOne(c => c.ProductRefrigerant)
                .HasForeignKey<ProductRefrigerant>(pr => pr.CoefficientsId);

            // LimitsData points back with the same three columns as the ProductRefrigerant key, in
            // the same order: ProductId, RefrigerantCode, OperatingMode.
            entity.HasMany(pr => pr.LimitsData).WithOne().HasForeignKey(pr => new { pr.ProductId, pr.RefrigerantCode, pr.OperatingMode });
        });

        modelBuilder.Entity<CoefficientsPowerCRCoefficient>(entity =>
        {
            // This repeats the key given in the UsingEntity call on Coefficients. The two
            // definitions describe the same join table and have to stay identical.
            entity.HasKey(x => new
            {
                x.CoefficientsId,
                x.PowerCRCoefficientId,
                x.PowerCRCoefficientCapacityRegulation
            });
        });

        modelBuilder.Entity<CoefficientsMechanicalCRCoefficient>(entity =>
        {
            entity.HasKey(x => new
            {
                x.CoefficientsId,
                x.MechanicalCRCoefficientId,
                x.MechanicalCRCoefficientRefrigerant,
                x.MechanicalCRCoefficientCapacityRegulation
            });

            // Matches MechanicalCRCoefficient.Refrigerant at 50 characters, for the composite
            // foreign key.
            entity.Property(x => x.MechanicalCRCoefficientRefrigerant)
                .HasMaxLength(50);
        });

        modelBuilder.Entity<CoefficientsOilVolumeFlowCoefficient>(entity =>
        {
            // Same key as in the UsingEntity call for OilVolumeFlowCoefficient, repeated here on
            // the join entity itself.
            entity.HasKey(x => new
            {
                x.CoefficientsId,
                x.OilVolumeFlowCoefficientId,
                x.OilVolumeFlowCoefficientCapacityRegulation
            });
        });

        // The seeders receive this ModelBuilder after all entity configuration above, so whatever
        // they register becomes part of the same model as the keys and conversions set here.
        OilSeeder.SeedOils(modelBuilder);
        OilCompressorRelationSeeder.SeedOilCompressorRelations(modelBuilder);
        CRProductInformationSeeder.SeedCRProductInformation(modelBuilder);

        // Called last, after all entity configuration and seeding in this method.
        base.OnModelCreating(modelBuilder);
    }
}
