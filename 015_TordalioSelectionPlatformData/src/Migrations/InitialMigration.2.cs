using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace Tordalio.Selection.Platform.Data.Migrations
{
    /// <inheritdoc />
    public partial class InitialMigration : Migration
    {
        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            // Lazy loading proxies are on, while change-tracking proxies and proxy equality checks
            // are off. Navigations load on first access, which needs them declared virtual, and
            // changes are still found by snapshot comparison.
            modelBuilder
                .HasAnnotation("ProductVersion", "10.0.1")
                .HasAnnotation("Proxies:ChangeTracking", false)
                .HasAnnotation("Proxies:CheckEquality", false)
                .HasAnnotation("Proxies:LazyLoading", true)
                .HasAnnotation("Relational:MaxIdentifierLength", 128);

            // This makes int keys identity columns by default. Tables whose int key is supplied by
            // the caller (MechanicalCRCoefficients, OilVolumeFlowCoefficients,
            // PowerCRCoefficients) declare their key without ValueGeneratedOnAdd.
            SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder);

            modelBuilder.Entity("Domain.Models.BriroLixEntities.CRProductInformation", b =>
                {
                    // Id is a string key of nvarchar(450). 450 characters is 900 bytes, the
                    // largest nvarchar key SQL Server indexes without a size warning.
                    // CapacityRegulations.CRProductInformationId uses the same type so it can
                    // reference this key.
                    b.Property<string>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("nvarchar(450)");

                    // AvailableCapacitySteps holds semicolon-separated percentages of full
                    // capacity. In the seed below, each list ends at 100. For example, "33;66;100"
                    // gives three steps. The longest seeded value, "17;33;50;66;83;100", is 18
                    // characters, well inside the 50-character limit.
                    b.Property<string>("AvailableCapacitySteps")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    // IsDeleted is a bool with a database default. EF leaves a CLR false out of
                    // the INSERT and lets the default apply. That is harmless while the default is
                    // false. With a default of true, an explicit false could no longer be inserted
                    // through EF.
                    b.Property<bool>("IsDeleted")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bit")
                        .HasDefaultValue(false);

                    b.HasKey("Id");

                    // Passing null as the schema places the table in the connection's default
                    // schema.
                    b.ToTable("CRProductInformation", (string)null);

                    // HasData rows are identified by their key. Changing a seeded Id makes the
                    // next migration delete the old row and insert a new one, and that delete
                    // cascades to the CapacityRegulations referencing it. Changing other values
                    // produces an update.
                    b.HasData(
                        new
                        {
                            Id = "2cylstd",
                            AvailableCapacitySteps = "100",
                            IsDeleted = false
                        },
                        new
                        {
                            Id = "4cylstd",
                            AvailableCapacitySteps = "50;100",
                            IsDeleted = false
                        },
                        new
                        {
                            Id = "6cylstd",
                            AvailableCapacitySteps = "33;66;100",
                            IsDeleted = false
                        },
                        new
                        {
                            Id = "8cylstd",
                            AvailableCapacitySteps = "50;75;100",
                            IsDeleted = false
                        },
                        new
                        {
                            Id = "2cyltandemstd",
                            AvailableCapacitySteps = "50;100",
                            IsDeleted = false
                        },
                        new
                        {
                            Id = "4cyltandemstd",
                            AvailableCapacitySteps = "25;50;75;100",
                            IsDeleted = false
                        },
                        new
                        {
                            Id = "6cyltandemstd",
                            AvailableCapacitySteps = "17;33;50;66;83;100",
                            IsDeleted = false
                        },
                        new
                        {
                            Id = "CSH",
                            AvailableCapacitySteps = "25;50;75;100",
                            IsDeleted = false
                        },
                        new
                        {
                            Id = "CSW",
                            AvailableCapacitySteps = "25;50;75;100",
                            IsDeleted = false
                        },
                        new
                        {
                            Id = "CSH6",
                            AvailableCapacitySteps = "25;50;75;100",
                            IsDeleted = false
                        },
                        new
                        {
                            Id = "CSHP",
                            AvailableCapacitySteps = "100",
                            IsDeleted = false
                        });
                });

            modelBuilder.Entity("Domain.Models.BriroLixEntities.CapacityRegulation", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    // SQL Server assigns the Id on insert. Seed rows or inserts that supply an Id
                    // need IDENTITY_INSERT, which EF handles for HasData.
                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    // The foreign key must match the nvarchar(450) type of
                    // CRProductInformation.Id. It is required, so every capacity regulation
                    // belongs to one product-information row.
                    b.Property<string>("CRProductInformationId")
                        .IsRequired()
                        .HasColumnType("nvarchar(450)");

                    b.Property<bool>("IsDeleted")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bit")
                        .HasDefaultValue(false);

                    // Min is nullable. A regulation row may leave it empty, and Type is nullable
                    // text with no length limit.
                    b.Property<int?>("Min")
                        .HasColumnType("int");

                    b.Property<string>("Type")
                        .HasColumnType("nvarchar(max)");

                    b.HasKey("Id");

                    b.HasIndex("CRProductInformationId");

                    b.ToTable("CapacityRegulations", (string)null);
                });

            modelBuilder.Entity("Domain.Models.BriroLixEntities.Coefficients", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<int?>("AsyncMotorWithInverterId")
                        .HasColumnType("int");

                    b.Property<int?>("CSLambdaFICoefficientId")
                        .HasColumnType("int");

                    b.Property<int?>("CSPowerFICoefficientId")
                        .HasColumnType("int");

                    // CurrentCoefficientId, LambdaCoefficientId and SpecificPowerCoefficientId are
                    // non-nullable ints. Every Coefficients row must point at an existing row of
                    // each of these three sets. All other coefficient keys may be null, and the
                    // matching feature data is then simply absent.
                    b.Property<int>("CurrentCoefficientId")
                        .HasColumnType("int");

                    b.Property<bool>("IsDeleted")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bit")
                        .HasDefaultValue(false);

                    b.Property<int?>("LambdaCRFactorCoefficientId")
                        .HasColumnType("int");

                    b.Property<int>("LambdaCoefficientId")
                        .HasColumnType("int");

                    b.Property<int?>("LambdaFICoefficientId")
                        .HasColumnType("int");

                    b.Property<int?>("LiEcoCoefficientId")
                        .HasColumnType("int");

                    b.Property<int?>("OilCoolerCoefficientId")
                        .HasColumnType("int");

                    b.Property<int?>("PowerCRFactorCoefficientId")
                        .HasColumnType("int");

                    b.Property<int?>("PowerFICoefficientId")
                        .HasColumnType("int");

                    b.Property<int?>("PowerOilPumpCoefficientId")
                        .HasColumnType("int");

                    b.Property<int>("SpecificPowerCoefficientId")
                        .HasColumnType("int");

                    b.Property<int?>("SuperheatCoefficientId")
                        .HasColumnType("int");

                    b.Property<int?>("TranscriticalMassFlowCoefficientId")
                        .HasColumnType("int");

                    b.Property<int?>("TranscriticalPowerCoefficientId")
                        .HasColumnType("int");

                    b.HasKey("Id");

                    b.HasIndex("AsyncMotorWithInverterId");

                    b.HasIndex("CSLambdaFICoefficientId");

                    b.HasIndex("CSPowerFICoefficientId");

                    b.HasIndex("CurrentCoefficientId");

                    b.HasIndex("LambdaCRFactorCoefficientId");

                    b.HasIndex("LambdaCoefficientId");

                    b.HasIndex("LambdaFICoefficientId");

                    b.HasIndex("LiEcoCoefficientId");

                    b.HasIndex("OilCoolerCoefficientId");

                    b.HasIndex("PowerCRFactorCoefficientId");

                    b.HasIndex("PowerFICoefficientId");

                    b.HasIndex("PowerOilPumpCoefficientId");

                    b.HasIndex("SpecificPowerCoefficientId");

                    b.HasIndex("SuperheatCoefficientId");

                    b.HasIndex("TranscriticalMassFlowCoefficientId");

                    b.HasIndex("TranscriticalPowerCoefficientId");

                    // Every foreign key column of Coefficients has its own index. That keeps
                    // cascades and null-setting from the referenced tables from scanning this
                    // table.
                    b.ToTable("Coefficients", (string)null);
                });

            modelBuilder.Entity("Domain.Models.BriroLixEntities.EconomizerData", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    // EcoBoreCount, EcoBoreDiameter, EcoVolumetricRatio and MufflerDiameter are
                    // shared by every economizer type and are never null.
                    b.Property<int>("EcoBoreCount")
                        .HasColumnType("int");

                    b.Property<double>("EcoBoreDiameter")
                        .HasColumnType("float");

                    b.Property<double>("EcoVolumetricRatio")
                        .HasColumnType("float");

                    b.Property<string>("EconomizerType")
                        .IsRequired()
                        .HasMaxLength(34)
                        .HasColumnType("nvarchar(34)");

                    b.Property<double>("MufflerDiameter")
                        .HasColumnType("float");

                    // ProductId is required, so every economizer row belongs to one product. The
                    // index below serves loading by product and the cascade delete.
                    b.Property<int>("ProductId")
                        .HasColumnType("int");

                    b.HasKey("Id");

                    b.HasIndex("ProductId");

                    b.ToTable("EconomizerData", (string)null);

                    // All economizer kinds share this one table, and the EconomizerType column
                    // tells them apart. Each stored discriminator value must fit its 34
                    // characters. "StandardEconomizerData" is 22 characters and
                    // "CSVEconomizerData" is 17, so both fit.
                    b.HasDiscriminator<string>("EconomizerType").HasValue("EconomizerData");

                    // With TPH, the columns of both derived types live in the EconomizerData
                    // table. EF stores them as nullable there, because a row of one type leaves
                    // the other type's columns empty.
                    b.UseTphMappingStrategy();
                });

            modelBuilder.Entity("Domain.Models.BriroLixEntities.FirstPositionHintsForProduct", b =>
                {
                    // The key is (ProductId, RefrigerantCode), so each product has at most one
                    // hint row per refrigerant. No foreign key ties these columns to Products,
                    // Refrigerants or ProductRefrigerants, and the database does not check them.
                    b.Property<int>("ProductId")
                        .HasColumnType("int");

                    b.Property<string>("RefrigerantCode")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    // Both hints are nullable ints, so a hint row may carry either hint, both or
                    // neither.
                    b.Property<int?>("AsercomHint")
                        .HasColumnType("int");

                    b.Property<int?>("TentativeDataHint")
                        .HasColumnType("int");

                    b.HasKey("ProductId", "RefrigerantCode");

                    b.ToTable("FirstPositionHintsForProducts", (string)null);
                });

            modelBuilder.Entity("Domain.Models.BriroLixEntities.LimitsData", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<int>("CrStep")
                        .HasColumnType("int");

                    // LimitsFilenameId is required text of at most 50 characters. UserMode is
                    // required text with no length limit, so it cannot be indexed as a key column.
                    b.Property<string>("LimitsFilenameId")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    // OperatingMode is nvarchar(450) and RefrigerantCode nvarchar(50) here because
                    // they must match the ProductRefrigerant key columns they reference.
                    b.Property<string>("OperatingMode")
                        .IsRequired()
                        .HasColumnType("nvarchar(450)");

                    b.Property<int>("ProductId")
                        .HasColumnType("int");

                    b.Property<string>("RefrigerantCode")
                        .IsRequired()
                        .HasColumnType("nvarchar(50)");

                    b.Property<string>("UserMode")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b.HasKey("Id");

                    // The index covers the three columns of the foreign key to
                    // ProductRefrigerants, in key order. Loading limits for one product,
                    // refrigerant and mode therefore uses this index, and so does the cascade
                    // delete.
                    b.HasIndex("ProductId", "RefrigerantCode", "OperatingMode");

                    b.ToTable("LimitsData", (string)null);
                });

            modelBuilder.Entity("Domain.Models.BriroLixEntities.LimitsRegions", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<int>("LimitsDataId")
                        .HasColumnType("int");

                    // PointsJson is required, and the -1 length together with nvarchar(max) means
                    // it has no size limit. A region with no points still needs a non-null string.
                    b.Property<string>("PointsJson")
                        .IsRequired()
                        .HasMaxLength(-1)
                        .HasColumnType("nvarchar(max)");

                    // The column stays TypeIdentifier. RegionType is only the property name EF
                    // uses when this entity is written as JSON.
                    b.Property<string>("TypeIdentifier")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)")
                        .HasJsonPropertyName("RegionType");

                    b.HasKey("Id");

                    b.HasIndex("LimitsDataId");

                    b.ToTable("LimitsRegions", (string)null);
                });

            modelBuilder.Entity("Domain.Models.BriroLixEntities.Oil", b =>
                {
                    // The Oil key is supplied by the seed, not generated. New oils need an
                    // explicit Id of up to 50 characters.
                    b.Property<string>("Id")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<string>("Abbreviation")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    // CompressorSuffix is a nullable single character. The CE, AB, MO and MOAB
                    // seed rows leave it null, so callers must handle a missing suffix.
                    b.Property<string>("CompressorSuffix")
                        .HasColumnType("nvarchar(1)");

                    b.Property<string>("Description")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    // Name is not unique. Ids "5" and "6" share the name "BSE85K" and differ only
                    // in CompressorSuffix ("Y" and "K"), so look oils up by Id.
                    b.Property<string>("Name")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.HasKey("Id");

                    b.ToTable("Oils", (string)null);

                    // Oil Ids are strings, so they compare and sort as text: "1000" sorts before
                    // "11", and "10" before "2". Ids are not contiguous: 1 to 6, 10, 11, 20, 21,
                    // 30, 31, 40, 50 to 52, 60, 70 and 1000 are used.
                    b.HasData(
                        new
                        {
                            Id = "1",
                            Abbreviation = "POE",
                            CompressorSuffix = "Y",
                            Description = "Polyolester",
                            Name = "BSE32"
                        },
                        new
                        {
                            Id = "2",
                            Abbreviation = "POE",
                            CompressorSuffix = "Y",
                            Description = "Polyolester",
                            Name = "BSE35K"
                        },
                        new
                        {
                            Id = "3",
                            Abbreviation = "POE",
                            CompressorSuffix = "Y",
                            Description = "Polyolester",
                            Name = "BSE55"
                        },
                        new
                        {
                            Id = "4",
                            Abbreviation = "POE",
                            CompressorSuffix = "K",
                            Description = "Polyolester",
                            Name = "BSE60K"
                        },
                        new
                        {
                            Id = "5",
                            Abbreviation = "POE",
                            CompressorSuffix = "Y",
                            Description = "Polyolester",
                            Name = "BSE85K"
                        },
                        new
                        {
                            Id = "6",
                            Abbreviation = "POE",
                            CompressorSuffix = "K",
                            Description = "Polyolester",
                            Name = "BSE85K"
                        },
                        new
                        {
                            Id = "10",
                            Abbreviation = "POE",
                            CompressorSuffix = "Y",
                            Description = "Polyolester",
                            Name = "BSE170L"
                        },
                        new
                        {
                            Id = "11",
                            Abbreviation = "POE",
                            CompressorSuffix = "Y",
                            Description = "Polyolester",
                            Name = "BSE170"
                        },
                        new
                        {
                            Id = "20",
                            Abbreviation = "PAG",
                            CompressorSuffix = "Z",
                            Description = "Polyalkylenglykol",
                            Name = "BSG68K"
                        },
                        new
                        {
                            Id = "21",
                            Abbreviation = "PAG",
                            CompressorSuffix = "Z",
                            Description = "Polyalkylenglykol",
                            Name = "B-PAG220"
                        },
                        new
                        {
                            Id = "30",
                            Abbreviation = "PAO",
                            CompressorSuffix = "P",
                            Description = "Polyalphaolefin",
                            Name = "SHC226E"
                        },
                        new
                        {
                            Id = "31",
                            Abbreviation = "PAO",
                            CompressorSuffix = "P",
                            Description = "Polyalphaolefin",
                            Name = "SHC230"
                        },
                        new
                        {
                            Id = "40",
                            Abbreviation = "PVE",
                            CompressorSuffix = "V",
                            Description = "Polyvinylether",
                            Name = "BVC32"
                        },
                        new
                        {
                            Id = "50",
                            Abbreviation = "CE",
                            Description = "Komplexester",
                            Name = "B150SH"
                        },
                        new
                        {
                            Id = "51",
                            Abbreviation = "CE",
                            Description = "Komplexester",
                            Name = "B320SH"
                        },
                        new
                        {
                            Id = "52",
                            Abbreviation = "CE",
                            Description = "Komplexester",
                            Name = "B320SX"
                        },
                        new
                        {
                            Id = "60",
                            Abbreviation = "AB",
                            Description = "Alkylbenzol",
                            Name = "B100"
                        },
                        new
                        {
                            Id = "70",
                            Abbreviation = "MO",
                            Description = "Mineral",
                            Name = "Reniso KC68"
                        },
                        new
                        {
                            Id = "1000",
                            Abbreviation = "MOAB",
                            Description = "Mineral Alkylbenzol Mixture",
                            Name = "B5.2"
                        });
                });

            modelBuilder.Entity("Domain.Models.BriroLixEntities.OilCompressorRelation", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    // All five text columns here are required and limited to 50 characters.
                    // OilApplication values such as "Condensing temperature above 60C" are 32
                    // characters and fit.
                    b.Property<string>("Module")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<string>("OilApplication")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<string>("OilId")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<string>("Refrigerant")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<string>("Series")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.HasKey("Id");

                    // Only OilId is a foreign key. Module, Refrigerant and Series are free text
                    // with no constraint to Products or Refrigerants. The database accepts any
                    // value, and lookups depend on exact string matches.
                    b.HasIndex("OilId");

                    b.ToTable("OilCompressorRelations", (string)null);

                    // Seeded relation Ids run 1 to 125 with no gaps, and every OilId names an oil
                    // seeded above. A seed row pointing at an unseeded oil id would fail the
                    // foreign key when the migration runs.
                    b.HasData(
                        new
                        {
                            Id = 1,
                            Module = "VELVORA",
                            OilApplication = "STANDARD",
                            OilId = "1",
                            Refrigerant = "R134a",
                            Series = "All"
                        },
                        new
                        {
                            Id = 2,
                            Module = "VELVORA",
                            OilApplication = "STANDARD",
                            OilId = "1",
                            Refrigerant = "R404A",
                            Series = "All"
                        },
                        new
                        {
                            Id = 3,
                            Module = "VELVORA",
                            OilApplication = "STANDARD",
                            OilId = "1",
                            Refrigerant = "R407A",
                            Series = "All"
                        },
                        new
                        {
                            Id = 4,
                            Module = "VELVORA",
                            OilApplication = "STANDARD",
                            OilId = "1",
                            Refrigerant = "R407C",
                            Series = "All"
                        },
                        new
                        {
                            Id = 5,
                            Module = "VELVORA",
                            OilApplication = "STANDARD",
                            OilId = "1",
                            Refrigerant = "R407F",
                            Series = "All"
                        },
                        new
                        {
                            Id = 6,
                            Module = "VELVORA",
                            OilApplication = "STANDARD",
                            OilId = "1",
                            Refrigerant = "R410A",
                            Series = "All"
                        },
                        new
                        {
                            Id = 7,
                            Module = "VELVORA",
                            OilApplication = "STANDARD",
                            OilId = "1",
                            Refrigerant = "R448A",
                            Series = "All"
                        },
                        new
                        {
                            Id = 8,
                            Module = "VELVORA",
                            OilApplication = "STANDARD",
                            OilId = "1",
                            Refrigerant = "R449A",
                            Series = "All"
                        },
                        new
                        {
                            Id = 9,
                            Module = "VELVORA",
                            OilApplication = "STANDARD",
                            OilId = "1",
                            Refrigerant = "R450A",
                            Series = "All"
                        },
                        new
                        {
                            Id = 10,
                            Module = "VELVORA",
                            OilApplication = "STANDARD",
                            OilId = "1",
                            Refrigerant = "R454C",
                            Series = "All"
                        },
                        new
                        {
                            Id = 11,
                            Module = "VELVORA",
                            OilApplication = "STANDARD",
                            OilId = "1",
                            Refrigerant = "R455A",
                            Series = "All"
                        },
                        new
                        {
                            Id = 12,
                            Module = "VELVORA",
                            OilApplication = "STANDARD",
                            OilId = "1",
                            Refrigerant = "R507A",
                            Series = "All"
                        },
                        new
                        {
                            Id = 13,
                            Module = "VELVORA",
                            OilApplication = "STANDARD",
                            OilId = "1",
                            Refrigerant = "R513A",
                            Series = "All"
                        },
                        new
                        {
                            Id = 14,
                            Module = "VELVORA",
                            OilApplication = "STANDARD",
                            OilId = "1",
                            Refrigerant = "R515B",
                            Series = "All"
                        },
                        new
                        {
                            Id = 15,
                            Module = "VELVORA",
                            OilApplication = "STANDARD",
                            OilId = "1",
                            Refrigerant = "R1234yf",
                            Series = "All"
                        },
                        new
                        {
                            Id = 16,
                            Module = "VELVORA",
                            OilApplication = "STANDARD",
                            OilId = "1",
                            Refrigerant = "R1234ze",
                            Series = "All"
                        },
                        new
                        {
                            Id = 17,
                            Module = "VELVORA",
                            OilApplication = "STANDARD",
                            OilId = "1",
                            Refrigerant = "R1234ze(E)",
                            Series = "All"
                        },
                        new
                        {
                            Id = 18,
                            Module = "VELVORA",
                            OilApplication = "Optional",
                            OilId = "3",
                            Refrigerant = "R134a",
                            Series = "All"
                        },
                        new
                        {
                            Id = 19,
                            Module = "VELVORA",
                            OilApplication = "Optional",
                            OilId = "3",
                            Refrigerant = "R404A",
                            Series = "All"
                        },
                        new
                        {
                            Id = 20,
                            Module = "VELVORA",
                            OilApplication = "Optional",
                            OilId = "3",
                            Refrigerant = "R407A",
                            Series = "All"
                        },
                        new
                        {
                            Id = 21,
                            Module = "VELVORA",
                            OilApplication = "Optional",
                            OilId = "3",
                            Refrigerant = "R407C",
                            Series = "All"
                        },
                        new
                        {
                            Id = 22,
                            Module = "VELVORA",
                            OilApplication = "Optional",
                            OilId = "3",
                            Refrigerant = "R407F",
                            Series = "All"
                        },
                        new
                        {
                            Id = 23,
                            Module = "VELVORA",
                            OilApplication = "Optional",
                            OilId = "3",
                            Refrigerant = "R410A",
                            Series = "All"
                        },
                        new
                        {
                            Id = 24,
                            Module = "VELVORA",
                            OilApplication = "Optional",
                            OilId = "3",
                            Refrigerant = "R448A",
                            Series = "All"
                        },
                        new
                        {
                            Id = 25,
                            Module = "VELVORA",
                            OilApplication = "Optional",
                            OilId = "3",
                            Refrigerant = "R449A",
                            Series = "All"
                        },
                        new
                        {
                            Id = 26,
                            Module = "VELVORA",
                            OilApplication = "Optional",
                            OilId = "3",
                            Refrigerant = "R450A",
                            Series = "All"
                        },
                        new
                        {
                            Id = 27,
                            Module = "VELVORA",
                            OilApplication = "Optional",
                            OilId = "3",
                            Refrigerant = "R454C",
                            Series = "All"
                        },
                        new
                        {
                            Id = 28,
                            Module = "VELVORA",
                            OilApplication = "Optional",
                            OilId = "3",
                            Refrigerant = "R455A",
                            Series = "All"
                        },
                        new
                        {
                            Id = 29,
                            Module = "VELVORA",
                            OilApplication = "Optional",
                            OilId = "3",
                            Refrigerant = "R507A",
                            Series = "All"
                        },
                        new
                        {
                            Id = 30,
                            Module = "VELVORA",
                            OilApplication = "Optional",
                            OilId = "3",
                            Refrigerant = "R513A",
                            Series = "All"
                        },
                        new
                        {
                            Id = 31,
                            Module = "VELVORA",
                            OilApplication = "Optional",
                            OilId = "3",
                            Refrigerant = "R515B",
                            Series = "All"
                        },
                        new
                        {
                            Id = 32,
                            Module = "VELVORA",
                            OilApplication = "Optional",
                            OilId = "3",
                            Refrigerant = "R1234yf",
                            Series = "All"
                        },
                        new
                        {
                            Id = 33,
                            Module = "VELVORA",
                            OilApplication = "Optional",
                            OilId = "3",
                            Refrigerant = "R1234ze",
                            Series = "All"
                        },
                        new
                        {
                            Id = 34,
                            Module = "VELVORA",
                            OilApplication = "Optional",
                            OilId = "3",
                            Refrigerant = "R1234ze(E)",
                            Series = "All"
                        },
                        new
                        {
                            Id = 35,
                            Module = "VELVORA",
                            OilApplication = "Optional",
                            OilId = "5",
                            Refrigerant = "R134a",
                            Series = "All"
                        },
                        new
                        {
                            Id = 36,
                            Module = "VELVORA",
                            OilApplication = "Optional",
                            OilId = "5",
                            Refrigerant = "R404A",
                            Series = "All"
                        },
                        new
                        {
                            Id = 37,
                            Module = "VELVORA",
                            OilApplication = "Optional",
                            OilId = "5",
                            Refrigerant = "R407A",
                            Series = "All"
                        },
                        new
                        {
                            Id = 38,
                            Module = "VELVORA",
                            OilApplication = "Optional",
                            OilId = "5",
                            Refrigerant = "R407C",
                            Series = "All"
                        },
                        new
                        {
                            Id = 39,
                            Module = "VELVORA",
                            OilApplication = "Optional",
                            OilId = "5",
                            Refrigerant = "R407F",
                            Series = "All"
                        },
                        new
                        {
                            Id = 40,
                            Module = "VELVORA",
                            OilApplication = "Optional",
                            OilId = "5",
                            Refrigerant = "R410A",
                            Series = "All"
                        },
                        new
                        {
                            Id = 41,
                            Module = "VELVORA",
                            OilApplication = "Optional",
                            OilId = "5",
                            Refrigerant = "R448A",
                            Series = "All"
                        },
                        new
                        {
                            Id = 42,
                            Module = "VELVORA",
                            OilApplication = "Optional",
                            OilId = "5",
                            Refrigerant = "R449A",
                            Series = "All"
                        },
                        new
                        {
                            Id = 43,
                            Module = "VELVORA",
                            OilApplication = "Optional",
                            OilId = "5",
                            Refrigerant = "R450A",
                            Series = "All"
                        },
                        new
                        {
                            Id = 44,
                            Module = "VELVORA",
                            OilApplication = "Optional",
                            OilId = "5",
                            Refrigerant = "R454C",
                            Series = "All"
                        },
                        new
                        {
                            Id = 45,
                            Module = "VELVORA",
                            OilApplication = "Optional",
                            OilId = "5",
                            Refrigerant = "R455A",
                            Series = "All"
                        },
                        new
                        {
                            Id = 46,
                            Module = "VELVORA",
                            OilApplication = "Optional",
                            OilId = "5",
                            Refrigerant = "R507A",
                            Series = "All"
                        },
                        new
                        {
                            Id = 47,
                            Module = "VELVORA",
                            OilApplication = "Optional",
                            OilId = "5",
                            Refrigerant = "R513A",
                            Series = "All"
                        },
                        new
                        {
                            Id = 48,
                            Module = "VELVORA",
                            OilApplication = "Optional",
                            OilId = "5",
                            Refrigerant = "R515B",
                            Series = "All"
                        },
                        new
                        {
                            Id = 49,
                            Module = "VELVORA",
                            OilApplication = "Optional",
                            OilId = "5",
                            Refrigerant = "R1234yf",
                            Series = "All"
                        },
                        new
                        {
                            Id = 50,
                            Module = "VELVORA",
                            OilApplication = "Optional",
                            OilId = "5",
                            Refrigerant = "R1234ze",
                            Series = "All"
                        },
                        new
                        {
                            Id = 51,
                            Module = "VELVORA",
                            OilApplication = "Optional",
                            OilId = "5",
                            Refrigerant = "R1234ze(E)",
                            Series = "All"
                        },
                        new
                        {
                            Id = 52,
                            Module = "VELVORA",
                            OilApplication = "STANDARD",
                            OilId = "20",
                            Refrigerant = "R290",
                            Series = "All"
                        },
                        new
                        {
                            Id = 53,
                            Module = "VELVORA",
                            OilApplication = "STANDARD",
                            OilId = "20",
                            Refrigerant = "R1270",
                            Series = "All"
                        },
                        new
                        {
                            Id = 54,
                            Module = "VELVORA",
                            OilApplication = "STANDARD",
                            OilId = "4",
                            Refrigerant = "R744",
                            Series = "All"
                        },
                        new
                        {
                            Id = 55,
                            Module = "VELVORA",
                            OilApplication = "Optional",
                            OilId = "6",
                            Refrigerant = "R744",
                            Series = "All"
                        },
                        new
                        {
                            Id = 56,
                            Module = "VELVORA",
                            OilApplication = "Heatpump",
                            OilId = "20",
                            Refrigerant = "R744",
                            Series = "All"
                        },
                        new
                        {
                            Id = 57,
                            Module = "VELVORA",
                            OilApplication = "STANDARD",
                            OilId = "1000",
                            Refrigerant = "R22",
                            Series = "All"
                        },
                        new
                        {
                            Id = 58,
                            Module = "CS",
                            OilApplication = "STANDARD",
                            OilId = "50",
                            Refrigerant = "R22",
                            Series = "HCS"
                        },
                        new
                        {
                            Id = 59,
                            Module = "CS",
                            OilApplication = "Reduced condensing temperature",
                            OilId = "60",
                            Refrigerant = "R22",
                            Series = "HCS"
                        },
                        new
                        {
                            Id = 60,
                            Module = "CS",
                            OilApplication = "STANDARD",
                            OilId = "11",
                            Refrigerant = "R134a",
                            Series = "HCS"
                        },
                        new
                        {
                            Id = 61,
                            Module = "CS",
                            OilApplication = "STANDARD",
                            OilId = "11",
                            Refrigerant = "R404A",
                            Series = "HCS"
                        },
                        new
                        {
                            Id = 62,
                            Module = "CS",
                            OilApplication = "STANDARD",
                            OilId = "11",
                            Refrigerant = "R407A",
                            Series = "HCS"
                        },
                        new
                        {
                            Id = 63,
                            Module = "CS",
                            OilApplication = "STANDARD",
                            OilId = "11",
                            Refrigerant = "R407F",
                            Series = "HCS"
                        },
                        new
                        {
                            Id = 64,
                            Module = "CS",
                            OilApplication = "STANDARD",
                            OilId = "11",
                            Refrigerant = "R448A",
                            Series = "HCS"
                        },
                        new
                        {
                            Id = 65,
                            Module = "CS",
                            OilApplication = "STANDARD",
                            OilId = "11",
                            Refrigerant = "R449A",
                            Series = "HCS"
                        },
                        new
                        {
                            Id = 66,
                            Module = "CS",
                            OilApplication = "STANDARD",
                            OilId = "11",
                            Refrigerant = "R454C",
                            Series = "HCS"
                        },
                        new
                        {
                            Id = 67,
                            Module = "CS",
                            OilApplication = "STANDARD",
                            OilId = "11",
                            Refrigerant = "R507A",
                            Series = "HCS"
                        },
                        new
                        {
                            Id = 68,
                            Module = "CS",
                            OilApplication = "Chinese market",
                            OilId = "52",
                            Refrigerant = "R245fa",
                            Series = "China"
                        },
                        new
                        {
                            Id = 69,
                            Module = "CS",
                            OilApplication = "STANDARD",
                            OilId = "11",
                            Refrigerant = "R134a",
                            Series = "CSH.5"
                        },
                        new
                        {
                            Id = 70,
                            Module = "CS",
                            OilApplication = "STANDARD",
                            OilId = "11",
                            Refrigerant = "R404A",
                            Series = "CSH.5"
                        },
                        new
                        {
                            Id = 71,
                            Module = "CS",
                            OilApplication = "STANDARD",
                            OilId = "11",
                            Refrigerant = "R407A",
                            Series = "CSH.5"
                        },
                        new
                        {
                            Id = 72,
                            Module = "CS",
                            OilApplication = "STANDARD",
                            OilId = "11",
                            Refrigerant = "R407C",
                            Series = "CSH.5"
                        },
                        new
                        {
                            Id = 73,
                            Module = "CS",
                            OilApplication = "STANDARD",
                            OilId = "11",
                            Refrigerant = "R407F",
                            Series = "CSH.5"
                        },
                        new
                        {
                            Id = 74,
                            Module = "CS",
                            OilApplication = "STANDARD",
                            OilId = "11",
                            Refrigerant = "R450A",
                            Series = "CSH.5"
                        },
                        new
                        {
                            Id = 75,
                            Module = "CS",
                            OilApplication = "STANDARD",
                            OilId = "11",
                            Refrigerant = "R507A",
                            Series = "CSH.5"
                        },
                        new
                        {
                            Id = 76,
                            Module = "CS",
                            OilApplication = "STANDARD",
                            OilId = "11",
                            Refrigerant = "R513A",
                            Series = "CSH.5"
                        },
                        new
                        {
                            Id = 77,
                            Module = "CS",
                            OilApplication = "STANDARD",
                            OilId = "11",
                            Refrigerant = "R515B",
                            Series = "CSH.5"
                        },
                        new
                        {
                            Id = 78,
                            Module = "CS",
                            OilApplication = "STANDARD",
                            OilId = "11",
                            Refrigerant = "R1234yf",
                            Series = "CSH.5"
                        },
                        new
                        {
                            Id = 79,
                            Module = "CS",
                            OilApplication = "STANDARD",
                            OilId = "11",
                            Refrigerant = "R1234ze(E) ",
                            Series = "CSH.5"
                        },
                        new
                        {
                            Id = 80,
                            Module = "CS",
                            OilApplication = "STANDARD",
                            OilId = "10",
                            Refrigerant = "R134a",
                            Series = "CSH.6"
                        },
                        new
                        {
                            Id = 81,
                            Module = "CS",
                            OilApplication = "STANDARD",
                            OilId = "10",
                            Refrigerant = "R404A",
                            Series = "CSH.6"
                        },
                        new
                        {
                            Id = 82,
                            Module = "CS",
                            OilApplication = "STANDARD",
                            OilId = "10",
                            Refrigerant = "R407A",
                            Series = "CSH.6"
                        },
                        new
                        {
                            Id = 83,
                            Module = "CS",
                            OilApplication = "STANDARD",
                            OilId = "10",
                            Refrigerant = "R407C",
                            Series = "CSH.6"
                        },
                        new
                        {
                            Id = 84,
                            Module = "CS",
                            OilApplication = "STANDARD",
                            OilId = "10",
                            Refrigerant = "R407F",
                            Series = "CSH.6"
                        },
                        new
                        {
                            Id = 85,
                            Module = "CS",
                            OilApplication = "STANDARD",
                            OilId = "10",
                            Refrigerant = "R450A",
                            Series = "CSH.6"
                        },
                        new
                        {
                            Id = 86,
                            Module = "CS",
                            OilApplication = "STANDARD",
                            OilId = "10",
                            Refrigerant = "R507A",
                            Series = "CSH.6"
                        },
                        new
                        {
                            Id = 87,
                            Module = "CS",
                            OilApplication = "STANDARD",
                            OilId = "10",
                            Refrigerant = "R513A",
                            Series = "CSH.6"
                        },
                        new
                        {
                            Id = 88,
                            Module = "CS",
                            OilApplication = "STANDARD",
                            OilId = "10",
                            Refrigerant = "R515B",
                            Series = "CSH.6"
                        },
                        new
                        {
                            Id = 89,
                            Module = "CS",
                            OilApplication = "STANDARD",
                            OilId = "10",
                            Refrigerant = "R1234yf",
                            Series = "CSH.6"
                        },
                        new
                        {
                            Id = 90,
                            Module = "CS",
                            OilApplication = "STANDARD",
                            OilId = "10",
                            Refrigerant = "R1234ze(E) ",
                            Series = "CSH.6"
                        },
                        new
                        {
                            Id = 91,
                            Module = "CS",
                            OilApplication = "Condensing temperature above 60C",
                            OilId = "11",
                            Refrigerant = "R134a",
                            Series = "CSH.6"
                        },
                        new
                        {
                            Id = 92,
                            Module = "CS",
                            OilApplication = "Condensing temperature above 60C",
                            OilId = "11",
                            Refrigerant = "R404A",
                            Series = "CSH.6"
                        },
                        new
                        {
                            Id = 93,
                            Module = "CS",
                            OilApplication = "Condensing temperature above 60C",
                            OilId = "11",
                            Refrigerant = "R407A",
                            Series = "CSH.6"
                        },
                        new
                        {
                            Id = 94,
                            Module = "CS",
                            OilApplication = "Condensing temperature above 60C",
                            OilId = "11",
                            Refrigerant = "R407C",
                            Series = "CSH.6"
                        },
                        new
                        {
                            Id = 95,
                            Module = "CS",
                            OilApplication = "Condensing temperature above 60C",
                            OilId = "11",
                            Refrigerant = "R407F",
                            Series = "CSH.6"
                        },
                        new
                        {
                            Id = 96,
                            Module = "CS",
                            OilApplication = "Condensing temperature above 60C",
                            OilId = "11",
                            Refrigerant = "R450A",
                            Series = "CSH.6"
                        },
                        new
                        {
                            Id = 97,
                            Module = "CS",
                            OilApplication = "Condensing temperature above 60C",
                            OilId = "11",
                            Refrigerant = "R507A",
                            Series = "CSH.6"
                        },
                        new
                        {
                            Id = 98,
                            Module = "CS",
                            OilApplication = "Condensing temperature above 60C",
                            OilId = "11",
                            Refrigerant = "R513A",
                            Series = "CSH.6"
                        },
                        new
                        {
                            Id = 99,
                            Module = "CS",
                            OilApplication = "Condensing temperature above 60C",
                            OilId = "11",
                            Refrigerant = "R515B",
                            Series = "CSH.6"
                        },
                        new
                        {
                            Id = 100,
                            Module = "CS",
                            OilApplication = "Condensing temperature above 60C",
                            OilId = "11",
                            Refrigerant = "R1234yf",
                            Series = "CSH.6"
                        },
                        new
                        {
                            Id = 101,
                            Module = "CS",
                            OilApplication = "Condensing temperature above 60C",
                            OilId = "11",
                            Refrigerant = "R1234ze(E) ",
                            Series = "CSH.6"
                        },
                        new
                        {
                            Id = 102,
                            Module = "CS",
                            OilApplication = "STANDARD",
                            OilId = "51",
                            Refrigerant = "R22",
                            Series = "CSH.5"
                        },
                        new
                        {
                            Id = 103,
                            Module = "CS",
                            OilApplication = "STANDARD",
                            OilId = "31",
                            Refrigerant = "R290",
                            Series = "CSHP"
                        },
                        new
                        {
                            Id = 104,
                            Module = "CS",
                            OilApplication = "STANDARD",
                            OilId = "21",
                            Refrigerant = "R290",
                            Series = "CSPro"
                        },
                        new
                        {
                            Id = 105,
                            Module = "CS",
                            OilApplication = "STANDARD",
                            OilId = "21",
                            Refrigerant = "R600a",
                            Series = "CSPro"
                        },
                        new
                        {
                            Id = 106,
                            Module = "CS",
                            OilApplication = "STANDARD",
                            OilId = "21",
                            Refrigerant = "R1270",
                            Series = "CSPro"
                        },
                        new
                        {
                            Id = 107,
                            Module = "OS",
                            OilApplication = "STANDARD",
                            OilId = "70",
                            Refrigerant = "R717",
                            Series = "All"
                        },
                        new
                        {
                            Id = 108,
                            Module = "OS",
                            OilApplication = "Optional",
                            OilId = "30",
                            Refrigerant = "R717",
                            Series = "All"
                        },
                        new
                        {
                            Id = 109,
                            Module = "OS",
                            OilApplication = "STANDARD",
                            OilId = "50",
                            Refrigerant = "R22",
                            Series = "All"
                        },
                        new
                        {
                            Id = 110,
                            Module = "OS",
                            OilApplication = "Optional",
                            OilId = "60",
                            Refrigerant = "R22",
                            Series = "All"
                        },
                        new
                        {
                            Id = 111,
                            Module = "OS",
                            OilApplication = "STANDARD",
                            OilId = "11",
                            Refrigerant = "R134a",
                            Series = "All"
                        },
                        new
                        {
                            Id = 112,
                            Module = "OS",
                            OilApplication = "STANDARD",
                            OilId = "11",
                            Refrigerant = "R404A",
                            Series = "All"
                        },
                        new
                        {
                            Id = 113,
                            Module = "OS",
                            OilApplication = "STANDARD",
                            OilId = "11",
                            Refrigerant = "R407A",
                            Series = "All"
                        },
                        new
                        {
                            Id = 114,
                            Module = "OS",
                            OilApplication = "STANDARD",
                            OilId = "11",
                            Refrigerant = "R407F",
                            Series = "All"
                        },
                        new
                        {
                            Id = 115,
                            Module = "OS",
                            OilApplication = "STANDARD",
                            OilId = "11",
                            Refrigerant = "R507A",
                            Series = "All"
                        },
                        new
                        {
                            Id = 116,
                            Module = "ESH",
                            OilApplication = "STANDARD",
                            OilId = "40",
                            Refrigerant = "R32",
                            Series = "Orbit"
                        },
                        new
                        {
                            Id = 117,
                            Module = "ESH",
                            OilApplication = "STANDARD",
                            OilId = "40",
                            Refrigerant = "R410A",
                            Series = "Orbit"
                        },
                        new
                        {
                            Id = 118,
                            Module = "ESH",
                            OilApplication = "STANDARD",
                            OilId = "40",
                            Refrigerant = "R452B",
                            Series = "Orbit"
                        },
                        new
                        {
                            Id = 119,
                            Module = "ESH",
                            OilApplication = "STANDARD",
                            OilId = "40",
                            Refrigerant = "R454B",
                            Series = "Orbit"
                        },
                        new
                        {
                            Id = 120,
                            Module = "ESH",
                            OilApplication = "STANDARD",
                            OilId = "20",
                            Refrigerant = "R290",
                            Series = "OrbitPro"
                        },
                        new
                        {
                            Id = 121,
                            Module = "ESH",
                            OilApplication = "STANDARD",
                            OilId = "2",
                            Refrigerant = "R134a",
                            Series = "ESH7"
                        },
                        new
                        {
                            Id = 122,
                            Module = "ESH",
                            OilApplication = "STANDARD",
                            OilId = "2",
                            Refrigerant = "R404A",
                            Series = "ESH7"
                        },
                        new
                        {
                            Id = 123,
                            Module = "ESH",
                            OilApplication = "STANDARD",
                            OilId = "2",
                            Refrigerant = "R407C",
                            Series = "ESH7"
                        },
                        new
                        {
                            Id = 124,
                            Module = "ESH",
                            OilApplication = "STANDARD",
                            OilId = "2",
                            Refrigerant = "R507A",
                            Series = "ESH7"
                        },
                        new
                        {
                            Id = 125,
                            Module = "ESH",
                            OilApplication = "STANDARD",
                            OilId = "1000",
                            Refrigerant = "R22",
                            Series = "ESH7"
                        });
                });

            modelBuilder.Entity("Domain.Models.BriroLixEntities.Product", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<int?>("CapacityRegulationId")
                        .HasColumnType("int");

                    b.Property<string>("FIType")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<bool>("IsDeleted")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bit")
                        .HasDefaultValue(false);

                    // MinFrequency, MaxFrequency and NominalRPM are nullable, while
                    // MaxPowerConsumptionAt50Hz, NominalDisplacement and NumberOfCylinders are
                    // always stored.
                    b.Property<double?>("MaxFrequency")
                        .HasColumnType("float");

                    b.Property<double>("MaxPowerConsumptionAt50Hz")
                        .HasColumnType("float");

                    b.Property<double?>("MinFrequency")
                        .HasColumnType("float");

                    b.Property<string>("Module")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<int>("MotorVersion")
                        .HasColumnType("int");

                    b.Property<double>("NominalDisplacement")
                        .HasColumnType("float");

                    b.Property<int?>("NominalRPM")
                        .HasColumnType("int");

                    b.Property<int>("NumberOfCylinders")
                        .HasColumnType("int");

                    b.Property<string>("ProductName")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<string>("Series")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    // SeriesCode is the only optional text column on Products. Module, Series,
                    // ProductName and FIType must be present and at most 50 characters.
                    b.Property<string>("SeriesCode")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    // SupportCapacityCalc and UpdatedByDbGUI work like IsDeleted. An inserted
                    // false is taken from the database default, so only true is ever sent
                    // explicitly.
                    b.Property<bool>("SupportCapacityCalc")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bit")
                        .HasDefaultValue(false);

                    b.Property<bool>("UpdatedByDbGUI")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bit")
                        .HasDefaultValue(false);

                    b.HasKey("Id");

                    b.HasIndex("CapacityRegulationId");

                    // ProductName is unique across all products, including rows flagged IsDeleted.
                    // A new product cannot reuse the name of one that was only soft-deleted.
                    b.HasIndex("ProductName")
                        .IsUnique();

                    b.ToTable("Products", (string)null);
                });

            modelBuilder.Entity("Domain.Models.BriroLixEntities.ProductCoefficients.CSLambdaFICoefficient", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    // Coefficient columns are listed in string order here, so C10 to C19 come
                    // between C1 and C2. Read and write them by name, never by position.
                    b.Property<double>("C1")
                        .HasColumnType("float");

                    b.Property<double>("C10")
                        .HasColumnType("float");

                    b.Property<double>("C11")
                        .HasColumnType("float");

                    b.Property<double>("C12")
                        .HasColumnType("float");

                    b.Property<double>("C13")
                        .HasColumnType("float");

                    b.Property<double>("C14")
                        .HasColumnType("float");

                    b.Property<double>("C15")
                        .HasColumnType("float");

                    b.Property<double>("C16")
                        .HasColumnType("float");

                    b.Property<double>("C17")
                        .HasColumnType("float");

                    b.Property<double>("C18")
                        .HasColumnType("float");

                    b.Property<double>("C19")
                        .HasColumnType("float");

                    b.Property<double>("C2")
                        .HasColumnType("float");

                    b.Property<double>("C20")
                        .HasColumnType("float");

                    b.Property<double>("C3")
                        .HasColumnType("float");

                    b.Property<double>("C4")
                        .HasColumnType("float");

                    b.Property<double>("C5")
                        .HasColumnType("float");

                    b.Property<double>("C6")
                        .HasColumnType("float");

                    b.Property<double>("C7")
                        .HasColumnType("float");

                    b.Property<double>("C8")
                        .HasColumnType("float");

                    b.Property<double>("C9")
                        .HasColumnType("float");

                    b.HasKey("Id");

                    b.ToTable("CSLambdaFICoefficients", (string)null);
                });

            modelBuilder.Entity("Domain.Models.BriroLixEntities.ProductCoefficients.CSPowerFICoefficient", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<double>("C1")
                        .HasColumnType("float");

                    b.Property<double>("C10")
                        .HasColumnType("float");

                    b.Property<double>("C11")
                        .HasColumnType("float");

                    b.Property<double>("C12")
                        .HasColumnType("float");

                    b.Property<double>("C13")
                        .HasColumnType("float");

                    b.Property<double>("C14")
                        .HasColumnType("float");

                    b.Property<double>("C15")
                        .HasColumnType("float");

                    b.Property<double>("C16")
                        .HasColumnType("float");

                    b.Property<double>("C17")
                        .HasColumnType("float");

                    b.Property<double>("C18")
                        .HasColumnType("float");

                    b.Property<double>("C19")
                        .HasColumnType("float");

                    b.Property<double>("C2")
                        .HasColumnType("float");

                    b.Property<double>("C20")
                        .HasColumnType("float");

                    b.Property<double>("C3")
                        .HasColumnType("float");

                    b.Property<double>("C4")
                        .HasColumnType("float");

                    b.Property<double>("C5")
                        .HasColumnType("float");

                    b.Property<double>("C6")
                        .HasColumnType("float");

                    b.Property<double>("C7")
                        .HasColumnType("float");

                    b.Property<double>("C8")
                        .HasColumnType("float");

                    b.Property<double>("C9")
                        .HasColumnType("float");

                    b.HasKey("Id");

                    b.ToTable("CSPowerFICoefficients", (string)null);
                });

            modelBuilder.Entity("Domain.Models.BriroLixEntities.ProductCoefficients.CoefficientsMechanicalCRCoefficient", b =>
                {
                    b.Property<int>("CoefficientsId")
                        .HasColumnType("int");

                    b.Property<int>("MechanicalCRCoefficientId")
                        .HasColumnType("int");

                    b.Property<string>("MechanicalCRCoefficientRefrigerant")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<int>("MechanicalCRCoefficientCapacityRegulation")
                        .HasColumnType("int");

                    // The join key covers all four columns, so one Coefficients set can link a
                    // given MechanicalCRCoefficient row (Id, Refrigerant, CapacityRegulation) only
                    // once. Linking it twice fails on insert.
                    b.HasKey("CoefficientsId", "MechanicalCRCoefficientId", "MechanicalCRCoefficientRefrigerant", "MechanicalCRCoefficientCapacityRegulation");

                    // This index serves lookups from the MechanicalCRCoefficient side. The primary
                    // key already starts with CoefficientsId and covers the other direction.
                    b.HasIndex("MechanicalCRCoefficientId", "MechanicalCRCoefficientRefrigerant", "MechanicalCRCoefficientCapacityRegulation");

                    b.ToTable("CoefficientsMechanicalCRCoefficient", (string)null);
                });

            modelBuilder.Entity("Domain.Models.BriroLixEntities.ProductCoefficients.CoefficientsOilVolumeFlowCoefficient", b =>
                {
                    b.Property<int>("CoefficientsId")
                        .HasColumnType("int");

                    b.Property<int>("OilVolumeFlowCoefficientId")
                        .HasColumnType("int");

                    b.Property<int>("OilVolumeFlowCoefficientCapacityRegulation")
                        .HasColumnType("int");

                    // The join key references both parts of the OilVolumeFlowCoefficient key.
                    // Linking a Coefficients set to one Id at two capacity steps takes two join
                    // rows.
                    b.HasKey("CoefficientsId", "OilVolumeFlowCoefficientId", "OilVolumeFlowCoefficientCapacityRegulation");

                    b.HasIndex("OilVolumeFlowCoefficientId", "OilVolumeFlowCoefficientCapacityRegulation");

                    b.ToTable("CoefficientsOilVolumeFlowCoefficient", (string)null);
                });

            modelBuilder.Entity("Domain.Models.BriroLixEntities.ProductCoefficients.CoefficientsPowerCRCoefficient", b =>
                {
                    b.Property<int>("CoefficientsId")
                        .HasColumnType("int");

                    b.Property<int>("PowerCRCoefficientId")
                        .HasColumnType("int");

                    b.Property<int>("PowerCRCoefficientCapacityRegulation")
                        .HasColumnType("int");

                    // The join key references both parts of the PowerCRCoefficient key, so each
                    // capacity step of a PowerCR set is linked by its own row.
                    b.HasKey("CoefficientsId", "PowerCRCoefficientId", "PowerCRCoefficientCapacityRegulation");

                    b.HasIndex("PowerCRCoefficientId", "PowerCRCoefficientCapacityRegulation");

                    b.ToTable("CoefficientsPowerCRCoefficient", (string)null);
                });

            modelBuilder.Entity("Domain.Models.BriroLixEntities.ProductCoefficients.LambdaCRFactorCoefficient", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<double>("C1")
                        .HasColumnType("float");

                    b.Property<double>("C2")
                        .HasColumnType("float");

                    b.Property<double>("C3")
                        .HasColumnType("float");

                    b.Property<double>("C4")
                        .HasColumnType("float");

                    b.HasKey("Id");

                    b.ToTable("LambdaCRFactorCoefficient", (string)null);
                });

            modelBuilder.Entity("Domain.Models.BriroLixEntities.ProductCoefficients.LambdaCoefficient", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<double>("C1")
                        .HasColumnType("float");

                    b.Property<double>("C2")
                        .HasColumnType("float");

                    b.Property<double>("C3")
                        .HasColumnType("float");

                    b.Property<double>("C4")
                        .HasColumnType("float");

                    b.Property<double>("C5")
                        .HasColumnType("float");

                    b.Property<double>("C6")
                        .HasColumnType("float");

                    b.Property<double>("C7")
                        .HasColumnType("float");

                    b.Property<double>("C8")
                        .HasColumnType("float");

                    b.Property<double>("C9")
                        .HasColumnType("float");

                    // LambdaCoefficient carries a FunctionID next to its nine coefficients. It is
                    // a required int with no database default.
                    b.Property<int>("FunctionID")
                        .HasColumnType("int");

                    b.HasKey("Id");

                    b.ToTable("LambdaCoefficients", (string)null);
                });

            modelBuilder.Entity("Domain.Models.BriroLixEntities.ProductCoefficients.LiEcoCoefficient", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<double>("C1")
                        .HasColumnType("float");

                    b.Property<double>("C2")
                        .HasColumnType("float");

                    b.Property<double>("C3")
                        .HasColumnType("float");

                    b.Property<double>("C4")
                        .HasColumnType("float");

                    b.Property<double>("C5")
                        .HasColumnType("float");

                    b.Property<double>("C6")
                        .HasColumnType("float");

                    b.Property<double>("C7")
                        .HasColumnType("float");

                    b.HasKey("Id");

                    b.ToTable("LiEcoCoefficient", (string)null);
                });

            modelBuilder.Entity("Domain.Models.BriroLixEntities.ProductCoefficients.OilCoolerCoefficient", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    // This set uses C0, C1, R0 and R1 instead of the C1..Cn pattern of the other
                    // coefficient tables.
                    b.Property<double>("C0")
                        .HasColumnType("float");

                    b.Property<double>("C1")
                        .HasColumnType("float");

                    b.Property<double>("R0")
                        .HasColumnType("float");

                    b.Property<double>("R1")
                        .HasColumnType("float");

                    b.HasKey("Id");

                    b.ToTable("OilCoolerCoefficients", (string)null);
                });

            modelBuilder.Entity("Domain.Models.BriroLixEntities.ProductCoefficients.OilVolumeFlowCoefficient", b =>
                {
                    b.Property<int>("Id")
                        .HasColumnType("int");

                    b.Property<int>("CapacityRegulation")
                        .HasColumnType("int");

                    b.Property<double>("B")
                        .HasColumnType("float");

                    b.Property<double>("BExternalCooling")
                        .HasColumnType("float");

                    b.Property<double>("F")
                        .HasColumnType("float");

                    b.Property<double>("FExternalCooling")
                        .HasColumnType("float");

                    // OilVolumeFlowCoefficient is keyed by (Id, CapacityRegulation), and Id is not
                    // generated. One Id therefore groups one row per capacity step, and the caller
                    // must supply both values.
                    b.HasKey("Id", "CapacityRegulation");

                    b.ToTable("OilVolumeFlowCoefficients", (string)null);
                });

            modelBuilder.Entity("Domain.Models.BriroLixEntities.ProductCoefficients.PowerCRCoefficient", b =>
                {
                    b.Property<int>("Id")
                        .HasColumnType("int");

                    b.Property<int>("CapacityRegulation")
                        .HasColumnType("int");

                    b.Property<double>("C1")
                        .HasColumnType("float");

                    b.Property<double>("C2")
                        .HasColumnType("float");

                    b.Property<double>("C3")
                        .HasColumnType("float");

                    b.Property<double>("C4")
                        .HasColumnType("float");

                    // PowerCRCoefficient follows the same pattern: Id is supplied by the caller
                    // and repeats once per CapacityRegulation value.
                    b.HasKey("Id", "CapacityRegulation");

                    b.ToTable("PowerCRCoefficients", (string)null);
                });

            modelBuilder.Entity("Domain.Models.BriroLixEntities.ProductCoefficients.PowerCRFactorCoefficient", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<double>("C1")
                        .HasColumnType("float");

                    b.Property<double>("C10")
                        .HasColumnType("float");

                    b.Property<double>("C11")
                        .HasColumnType("float");

                    b.Property<double>("C12")
                        .HasColumnType("float");

                    b.Property<double>("C13")
                        .HasColumnType("float");

                    b.Property<double>("C14")
                        .HasColumnType("float");

                    b.Property<double>("C15")
                        .HasColumnType("float");

                    b.Property<double>("C16")
                        .HasColumnType("float");

                    b.Property<double>("C17")
                        .HasColumnType("float");

                    b.Property<double>("C18")
                        .HasColumnType("float");

                    b.Property<double>("C19")
                        .HasColumnType("float");

                    b.Property<double>("C2")
                        .HasColumnType("float");

                    b.Property<double>("C20")
                        .HasColumnType("float");

                    b.Property<double>("C3")
                        .HasColumnType("float");

                    b.Property<double>("C4")
                        .HasColumnType("float");

                    b.Property<double>("C5")
                        .HasColumnType("float");

                    b.Property<double>("C6")
                        .HasColumnType("float");

                    b.Property<double>("C7")
                        .HasColumnType("float");

                    b.Property<double>("C8")
                        .HasColumnType("float");

                    b.Property<double>("C9")
                        .HasColumnType("float");

                    b.HasKey("Id");

                    b.ToTable("PowerCRFactorCoefficient", (string)null);
                });

            modelBuilder.Entity("Domain.Models.BriroLixEntities.ProductCoefficients.SpecificPowerCoefficient", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<double>("C1")
                        .HasColumnType("float");

                    b.Property<double>("C10")
                        .HasColumnType("float");

                    b.Property<double>("C11")
                        .HasColumnType("float");

                    b.Property<double>("C12")
                        .HasColumnType("float");

                    b.Property<double>("C13")
                        .HasColumnType("float");

                    b.Property<double>("C14")
                        .HasColumnType("float");

                    b.Property<double>("C15")
                        .HasColumnType("float");

                    b.Property<double>("C16")
                        .HasColumnType("float");

                    b.Property<double>("C2")
                        .HasColumnType("float");

                    b.Property<double>("C3")
                        .HasColumnType("float");

                    b.Property<double>("C4")
                        .HasColumnType("float");

                    b.Property<double>("C5")
                        .HasColumnType("float");

                    b.Property<double>("C6")
                        .HasColumnType("float");

                    b.Property<double>("C7")
                        .HasColumnType("float");

                    b.Property<double>("C8")
                        .HasColumnType("float");

                    b.Property<double>("C9")
                        .HasColumnType("float");

                    b.HasKey("Id");

                    b.ToTable("SpecificPowerCoefficients", (string)null);
                });

            modelBuilder.Entity("Domain.Models.BriroLixEntities.ProductCoefficients.SuperheatCoefficient", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<double>("C1")
                        .HasColumnType("float");

                    b.Property<double>("C10")
                        .HasColumnType("float");

                    b.Property<double>("C11")
                        .HasColumnType("float");

                    b.Property<double>("C12")
                        .HasColumnType("float");

                    b.Property<double>("C13")
                        .HasColumnType("float");

                    b.Property<double>("C14")
                        .HasColumnType("float");

                    b.Property<double>("C15")
                        .HasColumnType("float");

                    b.Property<double>("C16")
                        .HasColumnType("float");

                    b.Property<double>("C2")
                        .HasColumnType("float");

                    b.Property<double>("C3")
                        .HasColumnType("float");

                    b.Property<double>("C4")
                        .HasColumnType("float");

                    b.Property<double>("C5")
                        .HasColumnType("float");

                    b.Property<double>("C6")
                        .HasColumnType("float");

                    b.Property<double>("C7")
                        .HasColumnType("float");

                    b.Property<double>("C8")
                        .HasColumnType("float");

                    b.Property<double>("C9")
                        .HasColumnType("float");

                    b.HasKey("Id");

                    b.ToTable("SuperheatCoefficients", (string)null);
                });

            modelBuilder.Entity("Domain.Models.BriroLixEntities.ProductCoefficients.TranscriticalMassFlowCoefficient", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<double>("C1")
                        .HasColumnType("float");

                    b.Property<double>("C10")
                        .HasColumnType("float");

                    b.Property<double>("C2")
                        .HasColumnType("float");

                    b.Property<double>("C3")
                        .HasColumnType("float");

                    b.Property<double>("C4")
                        .HasColumnType("float");

                    b.Property<double>("C5")
                        .HasColumnType("float");

                    b.Property<double>("C6")
                        .HasColumnType("float");

                    b.Property<double>("C7")
                        .HasColumnType("float");

                    b.Property<double>("C8")
                        .HasColumnType("float");

                    b.Property<double>("C9")
                        .HasColumnType("float");

                    b.HasKey("Id");

                    b.ToTable("TranscriticalMassFlowCoefficients", (string)null);
                });

            modelBuilder.Entity("Domain.Models.BriroLixEntities.ProductCoefficients.TranscriticalPowerCoefficient", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<double>("C1")
                        .HasColumnType("float");

                    b.Property<double>("C10")
                        .HasColumnType("float");

                    b.Property<double>("C2")
                        .HasColumnType("float");

                    b.Property<double>("C3")
                        .HasColumnType("float");

                    b.Property<double>("C4")
                        .HasColumnType("float");

                    b.Property<double>("C5")
                        .HasColumnType("float");

                    b.Property<double>("C6")
                        .HasColumnType("float");

                    b.Property<double>("C7")
                        .HasColumnType("float");

                    b.Property<double>("C8")
                        .HasColumnType("float");

                    b.Property<double>("C9")
                        .HasColumnType("float");

                    b.HasKey("Id");

                    b.ToTable("TranscriticalPowerCoefficients", (string)null);
                });

            modelBuilder.Entity("Domain.Models.BriroLixEntities.ProductRefrigerant", b =>
                {
                    b.Property<int>("ProductId")
                        .HasColumnType("int");

                    b.Property<string>("RefrigerantCode")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<string>("OperatingMode")
                        .HasColumnType("nvarchar(450)");

                    b.Property<int>("CoefficientsId")
                        .HasColumnType("int");

                    // IsVisible has no database default, so every insert must supply it.
                    b.Property<bool>("IsVisible")
                        .HasColumnType("bit");

                    // The key has three parts, so one product can list the same refrigerant more
                    // than once, but only once for each OperatingMode. Inserting a second row with
                    // the same three values fails.
                    b.HasKey("ProductId", "RefrigerantCode", "OperatingMode");

                    // The index on CoefficientsId serves the cascade from Coefficients and lookups
                    // of every product/refrigerant sharing one coefficient set.
                    b.HasIndex("CoefficientsId");

                    // RefrigerantCode gets its own index because it is the second key column, and
                    // the primary key cannot serve lookups or cascades by refrigerant alone.
                    b.HasIndex("RefrigerantCode");

                    b.ToTable("ProductRefrigerants", (string)null);
                });

            modelBuilder.Entity("Domain.Models.BriroLixEntities.Refrigerant", b =>
                {
                    // Refrigerant codes are supplied, not generated, and are at most 50
                    // characters. ProductRefrigerant.RefrigerantCode uses the same length so it
                    // can reference them.
                    b.Property<string>("Code")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    // HasSuperheatFactor defaults to false in the database, like the other
                    // defaulted bools.
                    b.Property<bool>("HasSuperheatFactor")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bit")
                        .HasDefaultValue(false);

                    b.HasKey("Code");

                    b.ToTable("Refrigerants", (string)null);
                });

            modelBuilder.Entity("Domain.Models.BriroLixEntities.SecondPositionHintsForProduct", b =>
                {
                    // ProductId is the whole key here and is an identity column, so SQL Server
                    // assigns it on insert. No foreign key to Products is declared for this table.
                    b.Property<int>("ProductId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("ProductId"));

                    b.Property<int?>("DesignCurrentHint")
                        .HasColumnType("int");

                    b.HasKey("ProductId");

                    b.ToTable("SecondPositionHintsForProducts", (string)null);
                });

            modelBuilder.Entity("Domain.Models.SharedEntities.AsyncMotorWithInverterData", b =>
                {
                    // Id maps to a column named DataSetID. Raw SQL against this table must use
                    // DataSetID, while foreign keys to it still go by the Coefficients column
                    // name.
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .HasColumnName("DataSetID");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<double>("Dia")
                        .HasColumnType("float");

                    b.Property<double>("LLSPM")
                        .HasColumnType("float");

                    b.Property<double>("Lag")
                        .HasColumnType("float");

                    b.Property<double>("Lr")
                        .HasColumnType("float");

                    b.Property<double>("Ls")
                        .HasColumnType("float");

                    b.Property<double>("P")
                        .HasColumnType("float");

                    b.Property<double>("Rfe")
                        .HasColumnType("float");

                    b.Property<double>("Rr")
                        .HasColumnType("float");

                    b.Property<double>("Rs")
                        .HasColumnType("float");

                    b.Property<double>("UpLSPM")
                        .HasColumnType("float");

                    b.HasKey("Id");

                    b.ToTable("AsyncMotorWithInverterData", (string)null);
                });

            modelBuilder.Entity("Domain.Models.SharedEntities.CurrentCoefficient", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<double>("C1")
                        .HasColumnType("float");

                    b.Property<double>("C2")
                        .HasColumnType("float");

                    b.Property<double>("C3")
                        .HasColumnType("float");

                    b.Property<double>("C4")
                        .HasColumnType("float");

                    b.Property<double>("C5")
                        .HasColumnType("float");

                    b.HasKey("Id");

                    b.ToTable("CurrentCoefficients", (string)null);
                });

            modelBuilder.Entity("Domain.Models.SharedEntities.LambdaFICoefficient", b =>
                {
                    // LambdaFICoefficient stores its key in a DataSetID column, the same as
                    // AsyncMotorWithInverterData, PowerFICoefficient and PowerOilPumpCoefficient.
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .HasColumnName("DataSetID");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<double>("C1")
                        .HasColumnType("float");

                    b.Property<double>("C2")
                        .HasColumnType("float");

                    b.Property<double>("C3")
                        .HasColumnType("float");

                    b.Property<double>("C4")
                        .HasColumnType("float");

                    b.HasKey("Id");

                    b.ToTable("LambdaFICoefficients", (string)null);
                });

            modelBuilder.Entity("Domain.Models.SharedEntities.MechanicalCRCoefficient", b =>
                {
                    b.Property<int>("Id")
                        .HasColumnType("int");

                    b.Property<string>("Refrigerant")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<int>("CapacityRegulation")
                        .HasColumnType("int");

                    b.Property<double>("C1")
                        .HasColumnType("float");

                    b.Property<double>("C2")
                        .HasColumnType("float");

                    b.Property<double>("C3")
                        .HasColumnType("float");

                    b.Property<double>("C4")
                        .HasColumnType("float");

                    b.Property<double>("C5")
                        .HasColumnType("float");

                    b.Property<double>("C6")
                        .HasColumnType("float");

                    b.Property<double>("C7")
                        .HasColumnType("float");

                    b.Property<double>("C8")
                        .HasColumnType("float");

                    // MechanicalCRCoefficient has no identity column. The caller supplies Id,
                    // Refrigerant and CapacityRegulation, and the same Id can repeat once per
                    // refrigerant and capacity step. For example, Id 7 can have rows for ("R134a",
                    // 50) and ("R134a", 100).
                    b.HasKey("Id", "Refrigerant", "CapacityRegulation");

                    b.ToTable("MechanicalCRCoefficients", (string)null);
                });

            modelBuilder.Entity("Domain.Models.SharedEntities.PowerFICoefficient", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .HasColumnName("DataSetID");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<double>("C1")
                        .HasColumnType("float");

                    b.Property<double>("C2")
                        .HasColumnType("float");

                    b.Property<double>("C3")
                        .HasColumnType("float");

                    b.Property<double>("C4")
                        .HasColumnType("float");

                    b.Property<double>("C5")
                        .HasColumnType("float");

                    b.Property<double>("C6")
                        .HasColumnType("float");

                    b.Property<double>("C7")
                        .HasColumnType("float");

                    b.Property<double>("C8")
                        .HasColumnType("float");

                    b.HasKey("Id");

                    b.ToTable("PowerFICoefficients", (string)null);
                });

            modelBuilder.Entity("Domain.Models.SharedEntities.PowerOilPumpCoefficient", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .HasColumnName("DataSetID");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<double>("C1")
                        .HasColumnType("float");

                    b.Property<double>("C2")
                        .HasColumnType("float");

                    b.HasKey("Id");

                    b.ToTable("PowerOilPumpCoefficients", (string)null);
                });

            modelBuilder.Entity("Domain.Models.BriroLixEntities.CSVEconomizerData", b =>
                {
                    // CSVEconomizerData rows go into the EconomizerData table with EconomizerType
                    // = "CSVEconomizerData". Its five double columns are only filled for rows of
                    // this type.
                    b.HasBaseType("Domain.Models.BriroLixEntities.EconomizerData");

                    b.Property<double>("InternalVolumetricRatioForHighPressureRatio")
                        .HasColumnType("float");

                    b.Property<double>("InternalVolumetricRatioForLowPressureRatio")
                        .HasColumnType("float");

                    b.Property<double>("PowerConsumptionCoefficientForHighPressureRatio")
                        .HasColumnType("float");

                    b.Property<double>("PowerConsumptionCoefficientForLowPressureRatio")
                        .HasColumnType("float");

                    b.Property<double>("PressureRatio")
                        .HasColumnType("float");

                    b.HasDiscriminator().HasValue("CSVEconomizerData");
                });

            modelBuilder.Entity("Domain.Models.BriroLixEntities.StandardEconomizerData", b =>
                {
                    // StandardEconomizerData rows go into the same table with EconomizerType =
                    // "StandardEconomizerData". CR and the ratio columns are only filled for rows
                    // of this type.
                    b.HasBaseType("Domain.Models.BriroLixEntities.EconomizerData");

                    b.Property<int>("CR")
                        .HasColumnType("int");

                    b.Property<double>("InternalVolumetricRatio")
                        .HasColumnType("float");

                    // MaxVolumetricRatio and MinVolumetricRatio are nullable in the entity as well
                    // as in the table, so a standard economizer row may leave either bound empty.
                    b.Property<double?>("MaxVolumetricRatio")
                        .HasColumnType("float");

                    b.Property<double?>("MinVolumetricRatio")
                        .HasColumnType("float");

                    b.Property<double>("PowerConsumptionCoefficient")
                        .HasColumnType("float");

                    b.HasDiscriminator().HasValue("StandardEconomizerData");
                });

            modelBuilder.Entity("Domain.Models.BriroLixEntities.CapacityRegulation", b =>
                {
                    // Deleting a CRProductInformation cascades to its CapacityRegulations. A
                    // Product that still references one of those regulations does so through an
                    // optional key with no cascade. The database then refuses the whole delete
                    // until such products are cleared or repointed.
                    b.HasOne("Domain.Models.BriroLixEntities.CRProductInformation", "CRProductInformation")
                        .WithMany()
                        .HasForeignKey("CRProductInformationId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("CRProductInformation");
                });

            modelBuilder.Entity("Domain.Models.BriroLixEntities.Coefficients", b =>
                {
                    // The optional references here (AsyncMotorWithInverter, the FI sets, the CR
                    // factor sets, LiEco, OilCooler, OilPumpPower, Superheat, Transcritical sets)
                    // declare no delete behaviour. The database will not delete or null
                    // Coefficients rows for them. A referenced set can only be deleted once those
                    // keys are cleared, which EF does for tracked entities.
                    b.HasOne("Domain.Models.SharedEntities.AsyncMotorWithInverterData", "AsyncMotorWithInverter")
                        .WithMany()
                        .HasForeignKey("AsyncMotorWithInverterId");

                    b.HasOne("Domain.Models.BriroLixEntities.ProductCoefficients.CSLambdaFICoefficient", "CSLambdaFICoefficient")
                        .WithMany()
                        .HasForeignKey("CSLambdaFICoefficientId");

                    b.HasOne("Domain.Models.BriroLixEntities.ProductCoefficients.CSPowerFICoefficient", "CSPowerFICoefficient")
                        .WithMany()
                        .HasForeignKey("CSPowerFICoefficientId");

                    // Four references from Coefficients are required and cascade:
                    // CurrentCoefficient, LambdaCoefficient, SpecificPowerCoefficient and the
                    // CapacityRegulation-free sets below. Deleting one of those shared rows
                    // removes every Coefficients row that uses it. Those deletes then go on to
                    // ProductRefrigerants, limits data and the join tables.
                    b.HasOne("Domain.Models.SharedEntities.CurrentCoefficient", "CurrentCoefficient")
                        .WithMany()
                        .HasForeignKey("CurrentCoefficientId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("Domain.Models.BriroLixEntities.ProductCoefficients.LambdaCRFactorCoefficient", "LambdaCRFactorCoefficient")
                        .WithMany()
                        .HasForeignKey("LambdaCRFactorCoefficientId");

                    b.HasOne("Domain.Models.BriroLixEntities.ProductCoefficients.LambdaCoefficient", "LambdaCoefficient")
                        .WithMany()
                        .HasForeignKey("LambdaCoefficientId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("Domain.Models.SharedEntities.LambdaFICoefficient", "LambdaFICoefficient")
                        .WithMany()
                        .HasForeignKey("LambdaFICoefficientId");

                    b.HasOne("Domain.Models.BriroLixEntities.ProductCoefficients.LiEcoCoefficient", "LiEcoCoefficient")
                        .WithMany()
                        .HasForeignKey("LiEcoCoefficientId");

                    b.HasOne("Domain.Models.BriroLixEntities.ProductCoefficients.OilCoolerCoefficient", "OilCoolerCoefficient")
                        .WithMany()
                        .HasForeignKey("OilCoolerCoefficientId");

                    b.HasOne("Domain.Models.BriroLixEntities.ProductCoefficients.PowerCRFactorCoefficient", "PowerCRFactorCoefficient")
                        .WithMany()
                        .HasForeignKey("PowerCRFactorCoefficientId");

                    b.HasOne("Domain.Models.SharedEntities.PowerFICoefficient", "PowerFICoefficient")
                        .WithMany()
                        .HasForeignKey("PowerFICoefficientId");

                    b.HasOne("Domain.Models.SharedEntities.PowerOilPumpCoefficient", "PowerOilPumpCoefficient")
                        .WithMany()
                        .HasForeignKey("PowerOilPumpCoefficientId");

                    b.HasOne("Domain.Models.BriroLixEntities.ProductCoefficients.SpecificPowerCoefficient", "SpecificPowerCoefficient")
                        .WithMany()
                        .HasForeignKey("SpecificPowerCoefficientId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("Domain.Models.BriroLixEntities.ProductCoefficients.SuperheatCoefficient", "SuperheatCoefficient")
                        .WithMany()
                        .HasForeignKey("SuperheatCoefficientId");

                    b.HasOne("Domain.Models.BriroLixEntities.ProductCoefficients.TranscriticalMassFlowCoefficient", "TranscriticalMassFlowCoefficient")
                        .WithMany()
                        .HasForeignKey("TranscriticalMassFlowCoefficientId");

                    b.HasOne("Domain.Models.BriroLixEntities.ProductCoefficients.TranscriticalPowerCoefficient", "TranscriticalPowerCoefficient")
                        .WithMany()
                        .HasForeignKey("TranscriticalPowerCoefficientId");

                    b.Navigation("AsyncMotorWithInverter");

                    b.Navigation("CSLambdaFICoefficient");

                    b.Navigation("CSPowerFICoefficient");

                    b.Navigation("CurrentCoefficient");

                    b.Navigation("LambdaCRFactorCoefficient");

                    b.Navigation("LambdaCoefficient");

                    b.Navigation("LambdaFICoefficient");

                    b.Navigation("LiEcoCoefficient");

                    b.Navigation("OilCoolerCoefficient");

                    b.Navigation("PowerCRFactorCoefficient");

                    b.Navigation("PowerFICoefficient");

                    b.Navigation("PowerOilPumpCoefficient");

                    b.Navigation("SpecificPowerCoefficient");

                    b.Navigation("SuperheatCoefficient");

                    b.Navigation("TranscriticalMassFlowCoefficient");

                    b.Navigation("TranscriticalPowerCoefficient");
                });

            modelBuilder.Entity("Domain.Models.BriroLixEntities.EconomizerData", b =>
                {
                    // Economizer data has no navigation back to Product. It is reached only
                    // through Product.EconomizerData, and deleting the product deletes these rows.
                    b.HasOne("Domain.Models.BriroLixEntities.Product", null)
                        .WithMany("EconomizerData")
                        .HasForeignKey("ProductId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("Domain.Models.BriroLixEntities.LimitsData", b =>
                {
                    // LimitsData points at the three-part ProductRefrigerant key (ProductId,
                    // RefrigerantCode, OperatingMode), so each limits set belongs to one product,
                    // refrigerant and operating mode. The three columns must keep the same types
                    // as the key they reference: int, nvarchar(50) and nvarchar(450). Deleting a
                    // ProductRefrigerant removes its LimitsData rows, and those deletes go on to
                    // their LimitsRegions.
                    b.HasOne("Domain.Models.BriroLixEntities.ProductRefrigerant", null)
                        .WithMany("LimitsData")
                        .HasForeignKey("ProductId", "RefrigerantCode", "OperatingMode")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("Domain.Models.BriroLixEntities.LimitsRegions", b =>
                {
                    // Deleting a LimitsData row removes its regions. Regions have no navigation
                    // back and are reached through LimitsData.LimitsRegions.
                    b.HasOne("Domain.Models.BriroLixEntities.LimitsData", null)
                        .WithMany("LimitsRegions")
                        .HasForeignKey("LimitsDataId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("Domain.Models.BriroLixEntities.OilCompressorRelation", b =>
                {
                    // Deleting an Oil deletes every OilCompressorRelation that names it.
                    b.HasOne("Domain.Models.BriroLixEntities.Oil", "Oil")
                        .WithMany()
                        .HasForeignKey("OilId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Oil");
                });

            modelBuilder.Entity("Domain.Models.BriroLixEntities.Product", b =>
                {
                    // CapacityRegulationId is optional and declares no delete behaviour. EF's
                    // default for optional keys applies: tracked products get the key set to null.
                    // The database constraint itself takes no action, so a regulation still
                    // referenced by untracked products cannot be deleted.
                    b.HasOne("Domain.Models.BriroLixEntities.CapacityRegulation", "CapacityRegulation")
                        .WithMany()
                        .HasForeignKey("CapacityRegulationId");

                    b.Navigation("CapacityRegulation");
                });

            modelBuilder.Entity("Domain.Models.BriroLixEntities.ProductCoefficients.CoefficientsMechanicalCRCoefficient", b =>
                {
                    b.HasOne("Domain.Models.BriroLixEntities.Coefficients", null)
                        .WithMany()
                        .HasForeignKey("CoefficientsId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // The join row references all three key parts of MechanicalCRCoefficient.
                    // Deleting a Coefficients row or a mechanical row removes the links, but never
                    // the other side.
                    b.HasOne("Domain.Models.SharedEntities.MechanicalCRCoefficient", null)
                        .WithMany()
                        .HasForeignKey("MechanicalCRCoefficientId", "MechanicalCRCoefficientRefrigerant", "MechanicalCRCoefficientCapacityRegulation")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("Domain.Models.BriroLixEntities.ProductCoefficients.CoefficientsOilVolumeFlowCoefficient", b =>
                {
                    b.HasOne("Domain.Models.BriroLixEntities.Coefficients", null)
                        .WithMany()
                        .HasForeignKey("CoefficientsId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // Deleting either the Coefficients row or the referenced oil-volume-flow row
                    // removes only the link row.
                    b.HasOne("Domain.Models.BriroLixEntities.ProductCoefficients.OilVolumeFlowCoefficient", null)
                        .WithMany()
                        .HasForeignKey("OilVolumeFlowCoefficientId", "OilVolumeFlowCoefficientCapacityRegulation")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("Domain.Models.BriroLixEntities.ProductCoefficients.CoefficientsPowerCRCoefficient", b =>
                {
                    b.HasOne("Domain.Models.BriroLixEntities.Coefficients", null)
                        .WithMany()
                        .HasForeignKey("CoefficientsId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // Deleting either the Coefficients row or the referenced PowerCR row removes
                    // only the link row.
                    b.HasOne("Domain.Models.BriroLixEntities.ProductCoefficients.PowerCRCoefficient", null)
                        .WithMany()
                        .HasForeignKey("PowerCRCoefficientId", "PowerCRCoefficientCapacityRegulation")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("Domain.Models.BriroLixEntities.ProductRefrigerant", b =>
                {
                    // This is a required foreign key with cascade. Deleting a Coefficients row
                    // deletes every ProductRefrigerant that uses it, and through them their
                    // LimitsData and LimitsRegions. Several product/refrigerant rows may share one
                    // Coefficients row, so one delete can remove all of them.
                    b.HasOne("Domain.Models.BriroLixEntities.Coefficients", "Coefficients")
                        .WithMany()
                        .HasForeignKey("CoefficientsId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // Deleting a Product removes its ProductRefrigerants, and through them their
                    // LimitsData and LimitsRegions. EconomizerData rows are removed through their
                    // own cascade.
                    b.HasOne("Domain.Models.BriroLixEntities.Product", "Product")
                        .WithMany("ProductRefrigerants")
                        .HasForeignKey("ProductId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // Deleting a Refrigerant removes every ProductRefrigerant that uses its code,
                    // for all products and modes, and through them their limits data.
                    b.HasOne("Domain.Models.BriroLixEntities.Refrigerant", "Refrigerant")
                        .WithMany()
                        .HasForeignKey("RefrigerantCode")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Coefficients");

                    b.Navigation("Product");

                    b.Navigation("Refrigerant");
                });

            // These blocks declare the collection sides of relationships set up above. Their names
            // must match the collection properties on the entities: LimitsRegions, EconomizerData,
            // ProductRefrigerants and LimitsData.
            modelBuilder.Entity("Domain.Models.BriroLixEntities.LimitsData", b =>
                {
                    b.Navigation("LimitsRegions");
                });

            modelBuilder.Entity("Domain.Models.BriroLixEntities.Product", b =>
                {
                    b.Navigation("EconomizerData");

                    b.Navigation("ProductRefrigerants");
                });

            modelBuilder.Entity("Domain.Models.BriroLixEntities.ProductRefrigerant", b =>
                {
                    b.Navigation("LimitsData");
                });
#pragma warning restore 612, 618
        }
    }
}
