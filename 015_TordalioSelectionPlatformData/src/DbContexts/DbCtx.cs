/*
 * Maps the selection platform's entities to database tables with Entity Framework Core and turns
 * on lazy-loading proxies. OnModelCreating gives each entity its key, column limits and relations,
 * in one pass. Coefficients is the hub row: a ProductRefrigerant row points to one Coefficients
 * row, which in turn points to about a dozen coefficient tables by single foreign keys and to
 * three more through join entities with composite keys. Seed data is added only when ApplySeedData
 * is true. After all entity mapping, an optional filter strategy gets the finished model builder.
 */
namespace Tordalio.Selection.Platform.Data.DbContexts
{
    using Microsoft.EntityFrameworkCore;
    using Tordalio.Selection.Platform.Data.DbContexts.DbFilters;
    using Tordalio.Selection.Platform.Data.DbContexts.Seeders;
    using Domain.Models;
    using Domain.Models.BriroLixEntities;
    using Domain.Models.SharedEntities;
    using Domain.Models.BriroLixEntities.ProductCoefficients;

    /// <summary>
    /// Database context for Tordalio Selection Platform
    /// </summary>
    public class DbCtx : DbContext
    {
        /// <summary>
        /// Optional hook that receives the model builder at the end of OnModelCreating; when it is
        /// null, no extra filter configuration is applied.
        /// </summary>
        private IDbFilterStrategy filterStrategy;

        /// <summary>
        /// Database context constructor with database context options as parameter.
        /// </summary>
        /// <param name="options">Database context options.</param>
        /// <param name="filterStrategy">Filter strategy to apply for filtering data on db.</param>
        public DbCtx(DbContextOptions<DbCtx> options, IDbFilterStrategy? filterStrategy = null)
            : base(options)
        {
            // Stored as given, including null, because OnModelCreating checks it with a
            // null-conditional call rather than requiring a strategy.
            this.filterStrategy = filterStrategy;
        }

        /// <summary>
        /// Gate for the three seeder calls in OnModelCreating; a derived context can override it to
        /// return false and build the same model without seed data.
        /// </summary>
        protected virtual bool ApplySeedData => true;

        /// <summary>
        /// Products
        /// </summary>
        public virtual DbSet<Product> Products { get; set; }

        /// <summary>
        /// Refrigerants
        /// </summary>
        public virtual DbSet<Refrigerant> Refrigerants { get; set; }

        /// <summary>
        /// Coefficients 
        /// </summary>
        public virtual DbSet<Coefficients> Coefficients { get; set; }

        /// <summary>
        /// Lambda CR Factor Coefficients
        /// </summary>
        public virtual DbSet<LambdaCoefficient> LambdaCoefficients { get; set; }

        /// <summary>
        /// Lambda CR Factor Coefficients for CS
        /// </summary>
        public virtual DbSet<LambdaCRFactorCoefficient> LambdaCRFactorCoefficient { get; set; }

        /// <summary>
        /// Current Coefficients 
        /// </summary>
        public virtual DbSet<CurrentCoefficient> CurrentCoefficients { get; set; }

        /// <summary>
        /// Specific Power Coefficient
        /// </summary>
        public virtual DbSet<SpecificPowerCoefficient> SpecificPowerCoefficients { get; set; }

        /// <summary>
        /// SuperheatCoefficient Coefficient
        /// </summary>
        public virtual DbSet<SuperheatCoefficient> SuperheatCoefficients { get; set; }

        /// <summary>
        /// AsyncIron Motor With Inverter Coefficients
        /// </summary>
        public virtual DbSet<AsyncMotorWithInverterData> AsyncMotorWithInverterData { get; set; }

        /// <summary>
        /// Lambda FI Coefficient
        /// </summary>
        public virtual DbSet<LambdaFICoefficient> LambdaFICoefficients { get; set; }

        /// <summary>
        /// Power OilPump Coefficient
        /// </summary>
        public virtual DbSet<PowerOilPumpCoefficient> PowerOilPumpCoefficients { get; set; }

        /// <summary>
        /// Heat OilVolumeFlow Coefficient
        /// </summary>
        public virtual DbSet<OilVolumeFlowCoefficient> OilVolumeFlowCoefficients { get; set; }

        /// <summary>
        /// Power CR Coefficient
        /// </summary>
        public virtual DbSet<PowerCRCoefficient> PowerCRCoefficients { get; set; }

        /// <summary>
        /// Power FI Coefficient
        /// </summary>
        public virtual DbSet<PowerFICoefficient> PowerFICoefficients { get; set; }

        /// <summary>
        /// CS lambda FI coefficients
        /// </summary>
        public virtual DbSet<CSLambdaFICoefficient> CSLambdaFICoefficients { get; set; }

        /// <summary>
        /// CS power FI coefficients
        /// </summary>
        public virtual DbSet<CSPowerFICoefficient> CSPowerFICoefficients { get; set; }

        /// <summary>
        /// Liquid Injection Economizer Coefficients
        /// </summary>
        public virtual DbSet<LiEcoCoefficient> LiEcoCoefficient { get; set; }

        /// <summary>
        /// Mechanical Capacity Regulation Coefficient
        /// </summary>
        public virtual DbSet<MechanicalCRCoefficient> MechanicalCRCoefficients { get; set; }

        /// <summary>
        /// Oil Cooler Coefficients
        /// </summary>
        public virtual DbSet<OilCoolerCoefficient> OilCoolerCoefficients { get; set; }

        /// <summary>
        /// PowerCRFactor Coefficient
        /// </summary>
        public virtual DbSet<PowerCRFactorCoefficient> PowerCRFactorCoefficient { get; set; }

        /// <summary>
        /// Power Coefficient for Transcritical calculations
        /// </summary>
        public virtual DbSet<TranscriticalPowerCoefficient> TranscriticalPowerCoefficients { get; set; }

        /// <summary>
        /// Mass Flow Coefficient for Transcritical calculations
        /// </summary>
        public virtual DbSet<TranscriticalMassFlowCoefficient> TranscriticalMassFlowCoefficients { get; set; }

        /// <summary>
        /// Oil
        /// </summary>
        public virtual DbSet<Oil> Oils { get; set; }

        /// <summary>
        /// OilCompressorRelation
        /// </summary>
        public virtual DbSet<OilCompressorRelation> OilCompressorRelations { get; set; }

        /// <summary>
        /// LimitsData
        /// </summary>
        public virtual DbSet<LimitsData> LimitsData { get; set; }

        /// <summary>
        /// LimitsRegions
        /// </summary>
        public virtual DbSet<LimitsRegions> LimitsRegions { get; set; }

        /// <summary>
        /// CapacityRegulations
        /// </summary>
        public virtual DbSet<CapacityRegulation> CapacityRegulations { get; set; }

        /// <summary>
        /// CRProductInformation
        /// </summary>
        public virtual DbSet<CRProductInformation> CRProductInformation { get; set; }

        /// <summary>
        /// ProductHints For More Detailed Information About Product
        /// </summary>
        public virtual DbSet<FirstPositionHintsForProduct> FirstPositionHintsForProducts { get; set; }

        /// <summary>
        /// ProductHints For More Detailed Information About Product
        /// </summary>
        public virtual DbSet<SecondPositionHintsForProduct> SecondPositionHintsForProducts { get; set; }

        /// <summary>
        /// ProductRefrigerant
        /// </summary>
        public virtual DbSet<ProductRefrigerant> ProductRefrigerants { get; set; }

        /// <summary>
        /// PowerCRCoefficients
        /// </summary>
        public virtual DbSet<CoefficientsPowerCRCoefficient> CoefficientsPowerCRCoefficient { get; set; }

        /// <summary>
        /// MechanicalCRCoefficient
        /// </summary>
        public virtual DbSet<CoefficientsMechanicalCRCoefficient> CoefficientsMechanicalCRCoefficient { get; set; }

        /// <summary>
        /// OilVolumeFlowCoefficient many to many relation
        /// </summary>
        public virtual DbSet<CoefficientsOilVolumeFlowCoefficient> CoefficientsOilVolumeFlowCoefficient { get; set; }

        /// <summary>
        /// EconomizerData
        /// </summary>
        public virtual DbSet<EconomizerData> EconomizerData { get; set; }

        /// <summary>
        /// Override OnConfiguring method to include database context options to the ones passed in constructing.
        /// </summary>
        /// <param name="optionsBuilder">Options builder passed</param>
        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // Adds lazy-loading proxies on top of the options passed to the constructor, so
            // navigation properties such as Product.CapacityRegulation or
            // ProductRefrigerant.Coefficients are loaded from the database when first read instead
            // of needing explicit Include calls.
            optionsBuilder
                .UseLazyLoadingProxies();
        }

        /// <summary>
        /// Method that creates the db context
        /// </summary>
        /// <param name="modelBuilder">ModelBuilder</param>
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // Product has an identity-style key, string-capped columns and a unique name; its
            // ProductRefrigerants and EconomizerData collections are wired up further down, from
            // the dependent side.
            modelBuilder.Entity<Product>(entity =>
            {
                entity.HasKey(p => p.Id);
                // The database assigns Id on insert, so new Product instances should leave it at
                // its default value.
                entity.Property(p => p.Id).ValueGeneratedOnAdd();

                // Series goes through Converters.SeriesConverter into a string column of at most
                // 50 characters, so its values must convert to strings that fit that limit.
                entity.Property(p => p.Series)
                    .HasConversion<string>(Converters.SeriesConverter)
                    .HasMaxLength(50);
                entity.Property(p => p.IsDeleted).HasDefaultValue(false);
                // Defaults to false at the database and is marked required, so the column is never
                // null even for rows inserted without this value.
                entity.Property(p => p.UpdatedByDbGUI).HasDefaultValue(false).IsRequired()  ;
                entity.Property(p => p.SeriesCode).HasMaxLength(50);
                entity.Property(p => p.SupportCapacityCalc).HasDefaultValue(false);
                entity.Property(p => p.NominalDisplacement);
                entity.Property(p => p.Module).HasMaxLength(50);
                entity.Property(p => p.MaxPowerConsumptionAt50Hz);
                entity.Property(p => p.ProductName).HasMaxLength(50);
                // FIType is stored in its string form instead of a number, capped at 50
                // characters.
                entity.Property(p => p.FIType)
                    .HasConversion<string>()
                    .HasMaxLength(50);  


                // Many products can share one CapacityRegulation; the relation is reached only
                // from the Product side through CapacityRegulationId.
                entity.HasOne(p => p.CapacityRegulation)
                    .WithMany() // No navigation property on CapacityRegulation for Product
                    .HasForeignKey(p => p.CapacityRegulationId);

                // Not mapped to any column, so its value is neither saved nor loaded by this
                // context.
                entity.Ignore(p => p.PartialMotorVersionRegionType);

                // The unique index makes the database reject a second product with the same
                // ProductName, so name changes and inserts can fail on save.
                entity.HasIndex(e => e.ProductName).IsUnique();
            });

            modelBuilder.Entity<Refrigerant>(entity =>
            {
                // Refrigerants are keyed by their string Code rather than a generated id, so
                // callers must supply the code; other tables point at it through RefrigerantCode
                // columns.
                entity.HasKey(r => r.Code);
                entity.Property(r => r.Code).HasMaxLength(50);
                entity.Property(r => r.HasSuperheatFactor).HasDefaultValue(false);
                // CriticalTemperature and CriticalPressure are left out of the table, so they are
                // not read from or written to the database.
                entity.Ignore(r => r.CriticalTemperature);
                entity.Ignore(r => r.CriticalPressure);
            });

            // Coefficients collects references to many coefficient tables; each single reference
            // below is a many-to-one with no inverse collection, so one coefficient row can be
            // shared by many Coefficients rows.
            modelBuilder.Entity<Coefficients>(entity =>
            {
                entity.HasKey(c => c.Id);
                entity.Property(c => c.Id).ValueGeneratedOnAdd();
                entity.Property(c => c.IsDeleted).HasDefaultValue(false);


                entity.HasOne(c => c.LambdaCoefficient)
                    .WithMany() // No navigation property on LambdaCoefficient for Coefficients
                    .HasForeignKey(c => c.LambdaCoefficientId);

                entity.HasOne(c => c.SpecificPowerCoefficient)
                    .WithMany() // No navigation property on SpecificPowerCoefficient for Coefficients
                    .HasForeignKey(c => c.SpecificPowerCoefficientId);



                entity.HasOne(c => c.CurrentCoefficient)
                    .WithMany()  // No navigation property on CurrentCoefficient for Coefficients
                    .HasForeignKey(c => c.CurrentCoefficientId);

                entity.HasOne(c => c.SuperheatCoefficient)
                    .WithMany()  // No navigation property on SuperheatCoefficient for Coefficients
                    .HasForeignKey(c => c.SuperheatCoefficientId);

                entity.HasOne(c => c.LambdaFICoefficient)
                    .WithMany()  // No navigation property on LambdaFICoefficient for Coefficients
                    .HasForeignKey(c => c.LambdaFICoefficientId);

                entity.HasOne(c => c.PowerOilPumpCoefficient)
                    .WithMany()  // No navigation property on PowerOilPumpCoefficient for Coefficients
                    .HasForeignKey(c => c.PowerOilPumpCoefficientId);


                entity.HasOne(c => c.LiEcoCoefficient)
                    .WithMany()  // No navigation property on LiEcoCoefficient for Coefficients
                    .HasForeignKey(c => c.LiEcoCoefficientId);

                entity.HasOne(c => c.PowerFICoefficient)
                    .WithMany()  // No navigation property on PowerFICoefficient for Coefficients
                    .HasForeignKey(c => c.PowerFICoefficientId);

                entity.HasOne(c => c.AsyncMotorWithInverter)
                    .WithMany()  // No navigation property on AsyncMotorWithInverter for Coefficients
                    .HasForeignKey(c => c.AsyncMotorWithInverterId);

                entity.HasOne(c => c.OilCoolerCoefficient)
                    .WithMany() // No navigation property on OilCoolerCoefficient for Coefficients
                    .HasForeignKey(c => c.OilCoolerCoefficientId);

                entity.HasOne(c => c.LambdaCRFactorCoefficient)
                    .WithMany()
                    .HasForeignKey(c => c.LambdaCRFactorCoefficientId);

                entity.HasOne(c => c.PowerCRFactorCoefficient)
                    .WithMany()
                    .HasForeignKey(c => c.PowerCRFactorCoefficientId);

                entity.HasOne(c => c.TranscriticalPowerCoefficient)
                    .WithMany()
                    .HasForeignKey(c => c.TranscriticalPowerCoefficientId);

                entity.HasOne(c => c.TranscriticalMassFlowCoefficient)
                    .WithMany()
                    .HasForeignKey(c => c.TranscriticalMassFlowCoefficientId);

                // Many-to-many to PowerCRCoefficient through an explicit join entity; because
                // PowerCRCoefficient has the composite key (Id, CapacityRegulation), the join's
                // foreign key must carry both parts in that same order.
                entity.HasMany(e => e.PowerCRCoefficients)
                    .WithMany()
                    .UsingEntity<CoefficientsPowerCRCoefficient>(
                        j => j.HasOne<PowerCRCoefficient>()
                            .WithMany()
                            .HasForeignKey(x => new { x.PowerCRCoefficientId, x.PowerCRCoefficientCapacityRegulation }),
                        j => j.HasOne<Coefficients>()
                            .WithMany()
                            .HasForeignKey(x => x.CoefficientsId),
                        j =>
                        {
                            // Since the primary key is defined manually, you need to configure it here.
                            j.HasKey(x => new { x.CoefficientsId, x.PowerCRCoefficientId, x.PowerCRCoefficientCapacityRegulation });
                        });

                // Same pattern for MechanicalCRCoefficient, whose key has three parts, so the join
                // row holds all three plus CoefficientsId in a four-part key.
                entity.HasMany(e => e.MechanicalCRCoefficients)
                    .WithMany()
                    .UsingEntity<CoefficientsMechanicalCRCoefficient>(
                        j => j.HasOne<MechanicalCRCoefficient>()
                            .WithMany()
                            .HasForeignKey(x => new { x.MechanicalCRCoefficientId, x.MechanicalCRCoefficientRefrigerant, x.MechanicalCRCoefficientCapacityRegulation }),
                        j => j.HasOne<Coefficients>()
                            .WithMany()
                            .HasForeignKey(x => x.CoefficientsId),
                        j =>
                        {
                            // Since the primary key is defined manually, you need to configure it here.
                            j.HasKey(x => new { x.CoefficientsId, x.MechanicalCRCoefficientId, x.MechanicalCRCoefficientRefrigerant, x.MechanicalCRCoefficientCapacityRegulation });
                        });

                // Same pattern for OilVolumeFlowCoefficient, keyed by (Id, CapacityRegulation)
                // like PowerCRCoefficient.
                entity.HasMany(e => e.OilVolumeFlowCoefficient)
                    .WithMany()
                    .UsingEntity<CoefficientsOilVolumeFlowCoefficient>(
                        j => j.HasOne<OilVolumeFlowCoefficient>()
                            .WithMany()
                            .HasForeignKey(x => new { x.OilVolumeFlowCoefficientId, x.OilVolumeFlowCoefficientCapacityRegulation }),
                        j => j.HasOne<Coefficients>()
                            .WithMany()
                            .HasForeignKey(x => x.CoefficientsId),
                        j =>
                        {
                            // Since the primary key is defined manually, you need to configure it here.
                            j.HasKey(x => new { x.CoefficientsId, x.OilVolumeFlowCoefficientId, x.OilVolumeFlowCoefficientCapacityRegulation });
                        });
            });


            // The plain coefficient tables from here on each have a single Id key generated by the
            // database on insert.
            modelBuilder.Entity<LambdaCoefficient>(entity =>
            {
                entity.HasKey(lc => lc.Id);
                entity.Property(lc => lc.Id).ValueGeneratedOnAdd();
            });

            modelBuilder.Entity<LambdaCRFactorCoefficient>(entity =>
            {
                entity.HasKey(x => x.Id);
                entity.Property(lc => lc.Id).ValueGeneratedOnAdd();
            });

            modelBuilder.Entity<SpecificPowerCoefficient>(entity =>
            {
                entity.HasKey(sc => sc.Id);
                entity.Property(sc => sc.Id).ValueGeneratedOnAdd();
            });

            modelBuilder.Entity<PowerCRFactorCoefficient>(entity =>
            {
                entity.HasKey(pcr => pcr.Id);
                entity.Property(lc => lc.Id).ValueGeneratedOnAdd();
            });

            modelBuilder.Entity<CurrentCoefficient>(entity =>
            {
                entity.HasKey(cc => cc.Id);
                entity.Property(cc => cc.Id).ValueGeneratedOnAdd();
            });

            modelBuilder.Entity<SuperheatCoefficient>(entity =>
            {
                entity.HasKey(sc => sc.Id);
                entity.Property(sc => sc.Id).ValueGeneratedOnAdd();
            });

            modelBuilder.Entity<LambdaFICoefficient>(entity =>
            {
                entity.HasKey(cc => cc.Id);
                // The Id property is stored in a column named DataSetID, so raw SQL or other tools
                // must use that column name while C# code keeps using Id.
                entity.Property(cc => cc.Id).HasColumnName("DataSetID").ValueGeneratedOnAdd();
            });

            modelBuilder.Entity<PowerOilPumpCoefficient>(entity =>
            {
                entity.HasKey(cc => cc.Id);
                // Same DataSetID column mapping as for LambdaFICoefficient.
                entity.Property(cc => cc.Id).HasColumnName("DataSetID").ValueGeneratedOnAdd();
            });

            modelBuilder.Entity<PowerFICoefficient>(entity =>
            {
                entity.HasKey(cc => cc.Id);
                // Same DataSetID column mapping for the power FI table.
                entity.Property(cc => cc.Id).HasColumnName("DataSetID").ValueGeneratedOnAdd();
            });

            modelBuilder.Entity<CSLambdaFICoefficient>(entity =>
            {
                entity.HasKey(e => e.Id);
                entity.Property(e => e.Id).ValueGeneratedOnAdd();
            });

            modelBuilder.Entity<CSPowerFICoefficient>(entity =>
            {
                entity.HasKey(e => e.Id);
                entity.Property(e => e.Id).ValueGeneratedOnAdd();
            });

            modelBuilder.Entity<AsyncMotorWithInverterData>(entity =>
            {
                entity.HasKey(cc => cc.Id);
                // The async motor data also keeps its Id in a DataSetID column.
                entity.Property(cc => cc.Id).HasColumnName("DataSetID").ValueGeneratedOnAdd();
            });

            modelBuilder.Entity<PowerCRCoefficient>(entity =>
            {

                // Composite key: the same Id may appear once per CapacityRegulation, e.g. Id 5 can
                // have two rows, one for each of two regulation values; no generation is
                // configured here, so both parts of the key come from the caller.
                entity.HasKey(item => new { item.Id, item.CapacityRegulation });
            });

            modelBuilder.Entity<OilVolumeFlowCoefficient>(entity =>
            {

                // Same (Id, CapacityRegulation) key shape as PowerCRCoefficient; the join entity's
                // foreign key depends on it.
                entity.HasKey(item => new { item.Id, item.CapacityRegulation });
            });

            modelBuilder.Entity<MechanicalCRCoefficient>(entity =>
            {
                // Three-part key; a row is unique only by Id, Refrigerant and CapacityRegulation
                // together. The 50-character Refrigerant length must stay equal to
                // MechanicalCRCoefficientRefrigerant on the join entity, since that column
                // references this one.
                entity.HasKey(item => new { item.Id, item.Refrigerant, item.CapacityRegulation });

                // Explicitly set the maximum length of the Refrigerant column
                entity.Property(pcr => pcr.Refrigerant)
                      .HasMaxLength(50);
            });

            modelBuilder.Entity<Oil>(entity =>
            {
                entity.HasKey(o => o.Id);
                // Oil uses a string key, capped at 50 characters, that is never generated, so
                // every Oil row, seeded or inserted, must carry its own Id.
                entity.Property(o => o.Id).HasMaxLength(50).ValueGeneratedNever();
                entity.Property(o => o.Abbreviation).HasMaxLength(50);
                entity.Property(o => o.Description).HasMaxLength(50);
                entity.Property(o => o.Name).HasMaxLength(50);
            });   

         modelBuilder.Entity<OilCoolerCoefficient>(entity =>
            {
                entity.HasKey(cc => cc.Id);
                entity.Property(cc => cc.Id).ValueGeneratedOnAdd();
            });

            modelBuilder.Entity<LiEcoCoefficient>(entity =>
            {
                entity.HasKey(cc => cc.Id);
                entity.Property(cc => cc.Id).ValueGeneratedOnAdd();
            });

            // Relations between oils and compressors are described by free-text Series, Module,
            // Refrigerant and OilApplication columns, and only OilId is a real foreign key.
            modelBuilder.Entity<OilCompressorRelation>(entity =>
            {
                entity.HasKey(ocr => ocr.Id);
                entity.Property(ocr => ocr.Id).ValueGeneratedOnAdd();
                // Kept at 50 characters to match Oil.Id, which this column references.
                entity.Property(ocr => ocr.OilId).HasMaxLength(50);
                entity.Property(ocr => ocr.Series).HasMaxLength(50);
                entity.Property(ocr => ocr.Module).HasMaxLength(50);
                entity.Property(ocr => ocr.Refrigerant).HasMaxLength(50);
                entity.Property(ocr => ocr.OilApplication).HasMaxLength(50);

                entity.HasOne(ocr => ocr.Oil)
                    .WithMany()
                    .HasForeignKey(ocr => ocr.OilId);
            });

            // UserMode and OperatingMode are stored as strings; OperatingMode also forms part of
            // the composite foreign key to ProductRefrigerant set up later.
            modelBuilder.Entity<LimitsData>(entity =>
            {
                entity.HasKey(ld => ld.Id);
                entity.Property(ld => ld.Id).ValueGeneratedOnAdd();
                entity.Property(p => p.UserMode).HasConversion<string>();
                entity.Property(ld => ld.OperatingMode).HasConversion<string>();

                entity.Property(p => p.LimitsFilenameId).HasMaxLength(50);

                // A LimitsData row owns its LimitsRegions through LimitsDataId, with no navigation
                // back from the region.
                entity.HasMany(ld => ld.LimitsRegions)
                    .WithOne()
                    .HasForeignKey(ld => ld.LimitsDataId);
            });

            modelBuilder.Entity<LimitsRegions>(entity =>
            {
                entity.HasKey(lr => lr.Id);
                entity.Property(lr => lr.Id).ValueGeneratedOnAdd();

                // Points and Type are not mapped; only PointsJson and TypeIdentifier reach the
                // database, so code that changes Points or Type has to keep those two columns in
                // step for the change to be saved.
                entity.Ignore(lr => lr.Points);
                entity.Ignore(lr => lr.Type);


                entity.Property(lr => lr.TypeIdentifier).HasMaxLength(50);
                // PointsJson is the one column in this entity given -1 instead of a positive bound
                // such as the 50 used elsewhere.
                entity.Property(lr => lr.PointsJson).HasMaxLength(-1);
            });

            modelBuilder.Entity<CapacityRegulation>(entity =>
            {
                entity.HasKey(cr => cr.Id);
                entity.Property(cr => cr.Id).ValueGeneratedOnAdd();
                entity.Property(cr => cr.IsDeleted).HasDefaultValue(false);

                // Type is stored as a string rather than a number.
                entity.Property(cr => cr.Type).HasConversion<string>();

                // Several capacity regulations can share one CRProductInformation row, reached
                // only from the CapacityRegulation side.
                entity.HasOne(cr => cr.CRProductInformation)
                    .WithMany()
                    .HasForeignKey(cr => cr.CRProductInformationId);
            });

            modelBuilder.Entity<CRProductInformation>(entity =>
            {
                entity.HasKey(pr => pr.Id);
                entity.Property(pr => pr.Id).ValueGeneratedOnAdd();
                entity.Property(pr => pr.IsDeleted).HasDefaultValue(false);

                // AvailableCapacitySteps is held in a single string column of at most 50
                // characters, so whatever the conversion produces must fit that limit.
                entity.Property(item => item.AvailableCapacitySteps)
                    .HasConversion<string>()
                    .HasMaxLength(50);
            });

            modelBuilder.Entity<FirstPositionHintsForProduct>(entity =>
            {
                // Composite key: at most one first-position hint per product and refrigerant pair.
                entity.HasKey(firstPositionHint => new { firstPositionHint.ProductId, firstPositionHint.RefrigerantCode });

                entity.Property(firstPositionHint => firstPositionHint.RefrigerantCode).HasMaxLength(50);
            });

            // Keyed by ProductId alone, so each product has at most one second-position hint; the
            // second call adds to the same entity configuration and stops the key from being
            // generated, so ProductId must be set by the caller.
            modelBuilder.Entity<SecondPositionHintsForProduct>().HasKey(secondPositionHint => new { secondPositionHint.ProductId });
            modelBuilder.Entity<SecondPositionHintsForProduct>().Property(secondPositionHint => secondPositionHint.ProductId).ValueGeneratedNever();

            modelBuilder.Entity<ProductRefrigerant>(entity =>
            {
                // One row per product, refrigerant and operating mode; the same product and
                // refrigerant pair can appear once for each OperatingMode value, which is stored
                // as a string.
                entity.HasKey(pr => new { pr.ProductId, pr.RefrigerantCode, pr.OperatingMode });
                entity.Property(pr => pr.RefrigerantCode).HasMaxLength(50);
                entity.Property(pr => pr.OperatingMode).HasConversion<string>();

                // This is the only relation here configured with an inverse collection on Product,
                // so Product.ProductRefrigerants follows these rows.
                entity.HasOne(pr => pr.Product)
                    .WithMany(p => p.ProductRefrigerants)
                    .HasForeignKey(pr => pr.ProductId);

                entity.HasOne(pr => pr.Refrigerant)
                    .WithMany()
                    .HasForeignKey(pr => pr.RefrigerantCode);

                // Each product and refrigerant combination points to one Coefficients row, which
                // may be shared with other combinations.
                entity.HasOne(pr => pr.Coefficients)
                    .WithMany()
                    .HasForeignKey(pr => pr.CoefficientsId);

                // LimitsData refers to ProductRefrigerant by all three key parts in key order;
                // because both sides store OperatingMode as a string, the columns match and the
                // relation can be enforced.
                entity.HasMany(pr => pr.LimitsData)
                    .WithOne()
                    .HasForeignKey(ld => new { ld.ProductId, ld.RefrigerantCode, ld.OperatingMode });
            });

            // Restates the join key already set in the many-to-many mapping above; both places
            // must name the same three properties in the same order.
            modelBuilder.Entity<CoefficientsPowerCRCoefficient>(j =>
            {
                j.HasKey(x => new { x.CoefficientsId, x.PowerCRCoefficientId, x.PowerCRCoefficientCapacityRegulation });
            });

            // The four-part key must match the one set in the many-to-many mapping on
            // Coefficients.
            modelBuilder.Entity<CoefficientsMechanicalCRCoefficient>(entity =>
            {
                // Since the primary key is defined manually, you need to configure it here.
                entity.HasKey(x => 
                    new { 
                        x.CoefficientsId, 
                        x.MechanicalCRCoefficientId, 
                        x.MechanicalCRCoefficientRefrigerant, 
                        x.MechanicalCRCoefficientCapacityRegulation 
                    });

                // Explicitly set the maximum length of the MechanicalCRCoefficientRefrigerant column
                entity.Property(x => x.MechanicalCRCoefficientRefrigerant)
                    .HasMaxLength(50);
            });

            modelBuilder.Entity<CoefficientsOilVolumeFlowCoefficient>(j =>
            {
                // Matches the join key declared in the OilVolumeFlowCoefficient many-to-many
                // mapping.
                j.HasKey(x => new { x.CoefficientsId, x.OilVolumeFlowCoefficientId, x.OilVolumeFlowCoefficientCapacityRegulation });
            });

            // EconomizerData and its two subclasses share one table, told apart by the
            // EconomizerType column; each Product lists its rows through Product.EconomizerData.
            modelBuilder.Entity<EconomizerData>(entity =>
            {
                entity.HasKey(ed => ed.Id);
                entity.HasOne<Product>()
                      .WithMany(p => p.EconomizerData)
                      .HasForeignKey(ed => ed.ProductId);

                // The discriminator values are the class names themselves, so renaming
                // StandardEconomizerData or CSVEconomizerData changes the value expected in
                // existing rows, and those rows would no longer match either type.
                entity.HasDiscriminator(ed => ed.EconomizerType)
                    .HasValue<StandardEconomizerData>(nameof(StandardEconomizerData))
                    .HasValue<CSVEconomizerData>(nameof(CSVEconomizerData));
            });

            // The three seeders run only when ApplySeedData is true and receive the same model
            // builder, so their data becomes part of this model.
            if (ApplySeedData)
            {
                OilSeeder.SeedOils(modelBuilder);
                OilCompressorRelationSeeder.SeedOilCompressorRelations(modelBuilder);
                CRProductInformationSeeder.SeedCRProductInformation(modelBuilder);
            }

            // Runs after every entity is configured so the strategy sees the complete model; with
            // no strategy given, this step does nothing.
            this.filterStrategy?.ApplyFilters(modelBuilder);

            // Called last, after all configuration above has been applied to the builder.
            base.OnModelCreating(modelBuilder);
        }
    }
}
