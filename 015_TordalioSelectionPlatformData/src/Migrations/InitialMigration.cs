/*
 * Creates, seeds and removes the SQL Server schema for product, refrigerant, oil and coefficient
 * data, and records the EF Core model that the schema matches. Up creates each table before any
 * table that points at it and declares the foreign keys inside each CreateTable. It then seeds
 * CRProductInformation, Oils and OilCompressorRelations, with Oils ahead of OilCompressorRelations
 * because every seeded relation names an oil, and finishes with the indexes. Down drops the same
 * tables, each dependent ahead of its principal. BuildTargetModel declares entities first, then
 * relationships, then navigations; its column types, keys and HasData rows mirror Up, so an edit
 * on either side must be matched on the other.
 */
using System;
using Tordalio.Selection.Platform.Data.DbContexts;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace Tordalio.Selection.Platform.Data.Migrations
{
    /// <summary>
    /// Ties this migration to DbCtx; the Migration id orders it first in history, so later migrations
    /// must sort after it. Up creates every table, key, index and seeded row of the model that
    /// DbCtxModelSnapshot (and BuildTargetModel below) describes; Down drops them again.
    /// </summary>
    [DbContext(typeof(DbCtx))]
    [Migration("20260708085500_InitialMigration")]
    public partial class InitialMigration : Migration
    {
        /// <summary>
        /// Creates the schema: every table with its columns and keys, then the foreign keys,
        /// indexes and seeded rows. Tables are created before the tables that reference them.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // AsyncMotorWithInverterData has no foreign keys, so it can be created first.
            // Coefficients.AsyncMotorWithInverterId points at it. Its key column is DataSetID,
            // which the model maps from a property called Id. The "SqlServer:Identity" value "1,
            // 1" gives seed 1 and increment 1, so SQL Server numbers rows 1, 2, 3 and so on, and
            // inserts normally leave DataSetID out and read the number back. All ten measurement
            // columns are non-null float, so every insert must supply each of them.
            migrationBuilder.CreateTable(
                name: "AsyncMotorWithInverterData",
                columns: table => new
                {
                    DataSetID = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Dia = table.Column<double>(type: "float", nullable: false),
                    LLSPM = table.Column<double>(type: "float", nullable: false),
                    Lag = table.Column<double>(type: "float", nullable: false),
                    Lr = table.Column<double>(type: "float", nullable: false),
                    Ls = table.Column<double>(type: "float", nullable: false),
                    P = table.Column<double>(type: "float", nullable: false),
                    Rfe = table.Column<double>(type: "float", nullable: false),
                    Rr = table.Column<double>(type: "float", nullable: false),
                    Rs = table.Column<double>(type: "float", nullable: false),
                    UpLSPM = table.Column<double>(type: "float", nullable: false)
                },
                constraints: table =>
                {
                    // Primary key on the identity column. The foreign key from Coefficients later
                    // names DataSetID rather than Id as its principal column, because this is the
                    // physical column name.
                    table.PrimaryKey("PK_AsyncMotorWithInverterData", x => x.DataSetID);
                });

            // CRProductInformation is keyed by text, not by an identity number. nvarchar(450) is
            // the width EF Core uses for string keys: 450 characters are 900 bytes, the SQL Server
            // limit for an index key. CapacityRegulations.CRProductInformationId uses the same
            // type so that the foreign key columns match. IsDeleted is created with a default of
            // 0, so inserts that omit it, such as the seed rows further down, store false.
            migrationBuilder.CreateTable(
                name: "CRProductInformation",
                columns: table => new
                {
                    Id = table.Column<string>(type: "nvarchar(450)", nullable: false),
                    AvailableCapacitySteps = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false, defaultValue: false)
                },
                constraints: table =>
                {
                    // Primary key on the text Id. The seeded ids such as "4cylstd" or "CSH" are
                    // the values CapacityRegulations rows must repeat exactly to satisfy their
                    // foreign key.
                    table.PrimaryKey("PK_CRProductInformation", x => x.Id);
                });

            // CSLambdaFICoefficients holds twenty non-null float coefficients per row and an
            // identity Id. Columns are listed and created in ordinal name order, so C10 to C19
            // come before C2. Reads by column name are unaffected, but anything that relies on
            // column position sees that order. Coefficients points at this table through an
            // optional foreign key.
            migrationBuilder.CreateTable(
                name: "CSLambdaFICoefficients",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    C1 = table.Column<double>(type: "float", nullable: false),
                    C10 = table.Column<double>(type: "float", nullable: false),
                    C11 = table.Column<double>(type: "float", nullable: false),
                    C12 = table.Column<double>(type: "float", nullable: false),
                    C13 = table.Column<double>(type: "float", nullable: false),
                    C14 = table.Column<double>(type: "float", nullable: false),
                    C15 = table.Column<double>(type: "float", nullable: false),
                    C16 = table.Column<double>(type: "float", nullable: false),
                    C17 = table.Column<double>(type: "float", nullable: false),
                    C18 = table.Column<double>(type: "float", nullable: false),
                    C19 = table.Column<double>(type: "float", nullable: false),
                    C2 = table.Column<double>(type: "float", nullable: false),
                    C20 = table.Column<double>(type: "float", nullable: false),
                    C3 = table.Column<double>(type: "float", nullable: false),
                    C4 = table.Column<double>(type: "float", nullable: false),
                    C5 = table.Column<double>(type: "float", nullable: false),
                    C6 = table.Column<double>(type: "float", nullable: false),
                    C7 = table.Column<double>(type: "float", nullable: false),
                    C8 = table.Column<double>(type: "float", nullable: false),
                    C9 = table.Column<double>(type: "float", nullable: false)
                },
                constraints: table =>
                {
                    // Primary key on the identity Id. Coefficients.CSLambdaFICoefficientId stores
                    // this value, or NULL when a coefficient set has no such row.
                    table.PrimaryKey("PK_CSLambdaFICoefficients", x => x.Id);
                });

            // CSPowerFICoefficients has the same twenty-column shape as CSLambdaFICoefficients but
            // is a separate table with its own identity sequence. Equal Id values in the two
            // tables are unrelated rows. Coefficients links to each table through its own nullable
            // column.
            migrationBuilder.CreateTable(
                name: "CSPowerFICoefficients",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    C1 = table.Column<double>(type: "float", nullable: false),
                    C10 = table.Column<double>(type: "float", nullable: false),
                    C11 = table.Column<double>(type: "float", nullable: false),
                    C12 = table.Column<double>(type: "float", nullable: false),
                    C13 = table.Column<double>(type: "float", nullable: false),
                    C14 = table.Column<double>(type: "float", nullable: false),
                    C15 = table.Column<double>(type: "float", nullable: false),
                    C16 = table.Column<double>(type: "float", nullable: false),
                    C17 = table.Column<double>(type: "float", nullable: false),
                    C18 = table.Column<double>(type: "float", nullable: false),
                    C19 = table.Column<double>(type: "float", nullable: false),
                    C2 = table.Column<double>(type: "float", nullable: false),
                    C20 = table.Column<double>(type: "float", nullable: false),
                    C3 = table.Column<double>(type: "float", nullable: false),
                    C4 = table.Column<double>(type: "float", nullable: false),
                    C5 = table.Column<double>(type: "float", nullable: false),
                    C6 = table.Column<double>(type: "float", nullable: false),
                    C7 = table.Column<double>(type: "float", nullable: false),
                    C8 = table.Column<double>(type: "float", nullable: false),
                    C9 = table.Column<double>(type: "float", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_CSPowerFICoefficients", x => x.Id);
                });

            // CurrentCoefficients holds five coefficients per row.
            // Coefficients.CurrentCoefficientId is non-nullable with a cascading foreign key.
            // Deleting a row here therefore deletes every Coefficients row that uses it, and
            // through those rows their join-table rows, ProductRefrigerants, LimitsData and
            // LimitsRegions rows.
            migrationBuilder.CreateTable(
                name: "CurrentCoefficients",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    C1 = table.Column<double>(type: "float", nullable: false),
                    C2 = table.Column<double>(type: "float", nullable: false),
                    C3 = table.Column<double>(type: "float", nullable: false),
                    C4 = table.Column<double>(type: "float", nullable: false),
                    C5 = table.Column<double>(type: "float", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_CurrentCoefficients", x => x.Id);
                });

            // FirstPositionHintsForProducts has no identity and no foreign keys. ProductId and
            // RefrigerantCode are not checked against Products or Refrigerants, so a row can name
            // a product or refrigerant that does not exist. Both hint columns are nullable ints
            // and may be left empty.
            migrationBuilder.CreateTable(
                name: "FirstPositionHintsForProducts",
                columns: table => new
                {
                    ProductId = table.Column<int>(type: "int", nullable: false),
                    RefrigerantCode = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    AsercomHint = table.Column<int>(type: "int", nullable: true),
                    TentativeDataHint = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    // The key spans both columns, so each product may have one row per refrigerant
                    // code. For example, (12, "R134a") and (12, "R404A") can coexist, while a
                    // second (12, "R134a") violates the key and the insert fails.
                    table.PrimaryKey("PK_FirstPositionHintsForProducts", x => new { x.ProductId, x.RefrigerantCode });
                });

            // LambdaCoefficients stores nine coefficients and a required FunctionID int that no
            // foreign key constrains. Coefficients.LambdaCoefficientId is non-nullable and
            // cascading. Every coefficient set must therefore reference a row here, and deleting
            // that row removes the sets that use it.
            migrationBuilder.CreateTable(
                name: "LambdaCoefficients",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    C1 = table.Column<double>(type: "float", nullable: false),
                    C2 = table.Column<double>(type: "float", nullable: false),
                    C3 = table.Column<double>(type: "float", nullable: false),
                    C4 = table.Column<double>(type: "float", nullable: false),
                    C5 = table.Column<double>(type: "float", nullable: false),
                    C6 = table.Column<double>(type: "float", nullable: false),
                    C7 = table.Column<double>(type: "float", nullable: false),
                    C8 = table.Column<double>(type: "float", nullable: false),
                    C9 = table.Column<double>(type: "float", nullable: false),
                    FunctionID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_LambdaCoefficients", x => x.Id);
                });

            // LambdaCRFactorCoefficient, with a singular table name, holds four coefficients.
            // Coefficients references it through a nullable column whose foreign key has no delete
            // action. While any coefficient set still points at a row, the database rejects
            // deleting that row.
            migrationBuilder.CreateTable(
                name: "LambdaCRFactorCoefficient",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    C1 = table.Column<double>(type: "float", nullable: false),
                    C2 = table.Column<double>(type: "float", nullable: false),
                    C3 = table.Column<double>(type: "float", nullable: false),
                    C4 = table.Column<double>(type: "float", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_LambdaCRFactorCoefficient", x => x.Id);
                });

            // LambdaFICoefficients is keyed by DataSetID, like AsyncMotorWithInverterData,
            // PowerFICoefficients and PowerOilPumpCoefficients. In the model each of these keys is
            // a property named Id that is mapped to the DataSetID column.
            migrationBuilder.CreateTable(
                name: "LambdaFICoefficients",
                columns: table => new
                {
                    DataSetID = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    C1 = table.Column<double>(type: "float", nullable: false),
                    C2 = table.Column<double>(type: "float", nullable: false),
                    C3 = table.Column<double>(type: "float", nullable: false),
                    C4 = table.Column<double>(type: "float", nullable: false)
                },
                constraints: table =>
                {
                    // Primary key on DataSetID. The foreign key from
                    // Coefficients.LambdaFICoefficientId names this column explicitly as its
                    // principal column.
                    table.PrimaryKey("PK_LambdaFICoefficients", x => x.DataSetID);
                });

            // LiEcoCoefficient holds seven coefficients and an identity Id. Coefficients links to
            // it optionally, and the link has no delete action, so a referenced row cannot be
            // deleted first.
            migrationBuilder.CreateTable(
                name: "LiEcoCoefficient",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    C1 = table.Column<double>(type: "float", nullable: false),
                    C2 = table.Column<double>(type: "float", nullable: false),
                    C3 = table.Column<double>(type: "float", nullable: false),
                    C4 = table.Column<double>(type: "float", nullable: false),
                    C5 = table.Column<double>(type: "float", nullable: false),
                    C6 = table.Column<double>(type: "float", nullable: false),
                    C7 = table.Column<double>(type: "float", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_LiEcoCoefficient", x => x.Id);
                });

            // MechanicalCRCoefficients has no identity column. Id, Refrigerant and
            // CapacityRegulation together form the key, so the caller supplies all three values.
            // Refrigerant is free text here and is not a foreign key to Refrigerants. Rows are
            // attached to coefficient sets through the CoefficientsMechanicalCRCoefficient join
            // table, not through a column in Coefficients.
            migrationBuilder.CreateTable(
                name: "MechanicalCRCoefficients",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false),
                    Refrigerant = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    CapacityRegulation = table.Column<int>(type: "int", nullable: false),
                    C1 = table.Column<double>(type: "float", nullable: false),
                    C2 = table.Column<double>(type: "float", nullable: false),
                    C3 = table.Column<double>(type: "float", nullable: false),
                    C4 = table.Column<double>(type: "float", nullable: false),
                    C5 = table.Column<double>(type: "float", nullable: false),
                    C6 = table.Column<double>(type: "float", nullable: false),
                    C7 = table.Column<double>(type: "float", nullable: false),
                    C8 = table.Column<double>(type: "float", nullable: false)
                },
                constraints: table =>
                {
                    // Three-part key. Example: (5, "R134a", 50) and (5, "R134a", 100) are two
                    // valid rows, and (5, "R404A", 50) is a third. Inserting another (5, "R134a",
                    // 50) fails. The join table copies all three parts to refer to one row.
                    table.PrimaryKey("PK_MechanicalCRCoefficients", x => new { x.Id, x.Refrigerant, x.CapacityRegulation });
                });

            // OilCoolerCoefficients stores C0, C1, R0 and R1 under an identity Id.
            // Coefficients.OilCoolerCoefficientId is nullable, so a coefficient set may have no
            // oil-cooler data at all.
            migrationBuilder.CreateTable(
                name: "OilCoolerCoefficients",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    C0 = table.Column<double>(type: "float", nullable: false),
                    C1 = table.Column<double>(type: "float", nullable: false),
                    R0 = table.Column<double>(type: "float", nullable: false),
                    R1 = table.Column<double>(type: "float", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_OilCoolerCoefficients", x => x.Id);
                });

            // Oils is keyed by text, up to 50 characters. The seeded keys look like numbers ("1",
            // "11", "1000") but compare and sort as text. CompressorSuffix is nvarchar(1) and
            // nullable, so it holds at most one character or NULL. Abbreviation, Description and
            // Name are required.
            migrationBuilder.CreateTable(
                name: "Oils",
                columns: table => new
                {
                    Id = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    Abbreviation = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    CompressorSuffix = table.Column<string>(type: "nvarchar(1)", nullable: true),
                    Description = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    Name = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false)
                },
                constraints: table =>
                {
                    // Primary key on the text Id. OilCompressorRelations.OilId has the same
                    // nvarchar(50) type so that its foreign key can match this column.
                    table.PrimaryKey("PK_Oils", x => x.Id);
                });

            // OilVolumeFlowCoefficients has no identity. Id and CapacityRegulation form the key,
            // and both are supplied by the caller. The four floats must all be present.
            // Coefficient sets reach these rows through the CoefficientsOilVolumeFlowCoefficient
            // join table.
            migrationBuilder.CreateTable(
                name: "OilVolumeFlowCoefficients",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false),
                    CapacityRegulation = table.Column<int>(type: "int", nullable: false),
                    B = table.Column<double>(type: "float", nullable: false),
                    BExternalCooling = table.Column<double>(type: "float", nullable: false),
                    F = table.Column<double>(type: "float", nullable: false),
                    FExternalCooling = table.Column<double>(type: "float", nullable: false)
                },
                constraints: table =>
                {
                    // Two-part key. For example, Id 3 may have one row for CapacityRegulation 50
                    // and another for 100. The join table stores both parts to identify one row.
                    table.PrimaryKey("PK_OilVolumeFlowCoefficients", x => new { x.Id, x.CapacityRegulation });
                });

            // PowerCRCoefficients has the same two-part key scheme as OilVolumeFlowCoefficients
            // (caller-supplied Id and CapacityRegulation) and holds four coefficients. Coefficient
            // sets are linked to it through CoefficientsPowerCRCoefficient.
            migrationBuilder.CreateTable(
                name: "PowerCRCoefficients",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false),
                    CapacityRegulation = table.Column<int>(type: "int", nullable: false),
                    C1 = table.Column<double>(type: "float", nullable: false),
                    C2 = table.Column<double>(type: "float", nullable: false),
                    C3 = table.Column<double>(type: "float", nullable: false),
                    C4 = table.Column<double>(type: "float", nullable: false)
                },
                constraints: table =>
                {
                    // Composite primary key. Its two columns are exactly what
                    // CoefficientsPowerCRCoefficient copies into PowerCRCoefficientId and
                    // PowerCRCoefficientCapacityRegulation.
                    table.PrimaryKey("PK_PowerCRCoefficients", x => new { x.Id, x.CapacityRegulation });
                });

            // PowerCRFactorCoefficient has the twenty-column layout of the CS FI tables, in the
            // same ordinal column order, under an identity Id. It is an optional principal for
            // Coefficients with no delete action.
            migrationBuilder.CreateTable(
                name: "PowerCRFactorCoefficient",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    C1 = table.Column<double>(type: "float", nullable: false),
                    C10 = table.Column<double>(type: "float", nullable: false),
                    C11 = table.Column<double>(type: "float", nullable: false),
                    C12 = table.Column<double>(type: "float", nullable: false),
                    C13 = table.Column<double>(type: "float", nullable: false),
                    C14 = table.Column<double>(type: "float", nullable: false),
                    C15 = table.Column<double>(type: "float", nullable: false),
                    C16 = table.Column<double>(type: "float", nullable: false),
                    C17 = table.Column<double>(type: "float", nullable: false),
                    C18 = table.Column<double>(type: "float", nullable: false),
                    C19 = table.Column<double>(type: "float", nullable: false),
                    C2 = table.Column<double>(type: "float", nullable: false),
                    C20 = table.Column<double>(type: "float", nullable: false),
                    C3 = table.Column<double>(type: "float", nullable: false),
                    C4 = table.Column<double>(type: "float", nullable: false),
                    C5 = table.Column<double>(type: "float", nullable: false),
                    C6 = table.Column<double>(type: "float", nullable: false),
                    C7 = table.Column<double>(type: "float", nullable: false),
                    C8 = table.Column<double>(type: "float", nullable: false),
                    C9 = table.Column<double>(type: "float", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PowerCRFactorCoefficient", x => x.Id);
                });

            // PowerFICoefficients keys on DataSetID and stores eight coefficients.
            // Coefficients.PowerFICoefficientId names DataSetID as its principal column and may be
            // NULL.
            migrationBuilder.CreateTable(
                name: "PowerFICoefficients",
                columns: table => new
                {
                    DataSetID = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    C1 = table.Column<double>(type: "float", nullable: false),
                    C2 = table.Column<double>(type: "float", nullable: false),
                    C3 = table.Column<double>(type: "float", nullable: false),
                    C4 = table.Column<double>(type: "float", nullable: false),
                    C5 = table.Column<double>(type: "float", nullable: false),
                    C6 = table.Column<double>(type: "float", nullable: false),
                    C7 = table.Column<double>(type: "float", nullable: false),
                    C8 = table.Column<double>(type: "float", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PowerFICoefficients", x => x.DataSetID);
                });

            // PowerOilPumpCoefficients keys on DataSetID and holds two coefficients, C1 and C2. It
            // is referenced optionally from Coefficients without a delete action.
            migrationBuilder.CreateTable(
                name: "PowerOilPumpCoefficients",
                columns: table => new
                {
                    DataSetID = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    C1 = table.Column<double>(type: "float", nullable: false),
                    C2 = table.Column<double>(type: "float", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PowerOilPumpCoefficients", x => x.DataSetID);
                });

            // Refrigerants is keyed by Code. Up seeds no rows here, so each refrigerant has to be
            // inserted before any ProductRefrigerants row names it, or that insert fails on the
            // foreign key. HasSuperheatFactor defaults to 0 when omitted.
            migrationBuilder.CreateTable(
                name: "Refrigerants",
                columns: table => new
                {
                    Code = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    HasSuperheatFactor = table.Column<bool>(type: "bit", nullable: false, defaultValue: false)
                },
                constraints: table =>
                {
                    // Primary key on Code. ProductRefrigerants.RefrigerantCode has the matching
                    // nvarchar(50) type and also gets its own index.
                    table.PrimaryKey("PK_Refrigerants", x => x.Code);
                });

            // ProductId is the only key column, so each product can have at most one row here.
            // DesignCurrentHint is a nullable int and may be left empty.
            migrationBuilder.CreateTable(
                name: "SecondPositionHintsForProducts",
                columns: table => new
                {
                    ProductId = table.Column<int>(type: "int", nullable: false),
                    DesignCurrentHint = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_SecondPositionHintsForProducts", x => x.ProductId);
                });

            // SpecificPowerCoefficients holds sixteen coefficients.
            // Coefficients.SpecificPowerCoefficientId is non-nullable and cascading, so this is
            // one of the three tables that every coefficient set must reference, and deleting a
            // row removes the sets that use it.
            migrationBuilder.CreateTable(
                name: "SpecificPowerCoefficients",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    C1 = table.Column<double>(type: "float", nullable: false),
                    C10 = table.Column<double>(type: "float", nullable: false),
                    C11 = table.Column<double>(type: "float", nullable: false),
                    C12 = table.Column<double>(type: "float", nullable: false),
                    C13 = table.Column<double>(type: "float", nullable: false),
                    C14 = table.Column<double>(type: "float", nullable: false),
                    C15 = table.Column<double>(type: "float", nullable: false),
                    C16 = table.Column<double>(type: "float", nullable: false),
                    C2 = table.Column<double>(type: "float", nullable: false),
                    C3 = table.Column<double>(type: "float", nullable: false),
                    C4 = table.Column<double>(type: "float", nullable: false),
                    C5 = table.Column<double>(type: "float", nullable: false),
                    C6 = table.Column<double>(type: "float", nullable: false),
                    C7 = table.Column<double>(type: "float", nullable: false),
                    C8 = table.Column<double>(type: "float", nullable: false),
                    C9 = table.Column<double>(type: "float", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_SpecificPowerCoefficients", x => x.Id);
                });

            // SuperheatCoefficients has sixteen coefficients like SpecificPowerCoefficients, but
            // Coefficients references it through a nullable column with no delete action.
            migrationBuilder.CreateTable(
                name: "SuperheatCoefficients",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    C1 = table.Column<double>(type: "float", nullable: false),
                    C10 = table.Column<double>(type: "float", nullable: false),
                    C11 = table.Column<double>(type: "float", nullable: false),
                    C12 = table.Column<double>(type: "float", nullable: false),
                    C13 = table.Column<double>(type: "float", nullable: false),
                    C14 = table.Column<double>(type: "float", nullable: false),
                    C15 = table.Column<double>(type: "float", nullable: false),
                    C16 = table.Column<double>(type: "float", nullable: false),
                    C2 = table.Column<double>(type: "float", nullable: false),
                    C3 = table.Column<double>(type: "float", nullable: false),
                    C4 = table.Column<double>(type: "float", nullable: false),
                    C5 = table.Column<double>(type: "float", nullable: false),
                    C6 = table.Column<double>(type: "float", nullable: false),
                    C7 = table.Column<double>(type: "float", nullable: false),
                    C8 = table.Column<double>(type: "float", nullable: false),
                    C9 = table.Column<double>(type: "float", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_SuperheatCoefficients", x => x.Id);
                });

            // TranscriticalMassFlowCoefficients stores ten coefficients, again in ordinal name
            // order, so C10 sits right after C1. It is referenced optionally from Coefficients.
            migrationBuilder.CreateTable(
                name: "TranscriticalMassFlowCoefficients",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    C1 = table.Column<double>(type: "float", nullable: false),
                    C10 = table.Column<double>(type: "float", nullable: false),
                    C2 = table.Column<double>(type: "float", nullable: false),
                    C3 = table.Column<double>(type: "float", nullable: false),
                    C4 = table.Column<double>(type: "float", nullable: false),
                    C5 = table.Column<double>(type: "float", nullable: false),
                    C6 = table.Column<double>(type: "float", nullable: false),
                    C7 = table.Column<double>(type: "float", nullable: false),
                    C8 = table.Column<double>(type: "float", nullable: false),
                    C9 = table.Column<double>(type: "float", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TranscriticalMassFlowCoefficients", x => x.Id);
                });

            // TranscriticalPowerCoefficients has the same ten-column layout as the mass-flow table
            // with its own identity. The two tables are linked to a coefficient set through
            // separate nullable columns.
            migrationBuilder.CreateTable(
                name: "TranscriticalPowerCoefficients",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    C1 = table.Column<double>(type: "float", nullable: false),
                    C10 = table.Column<double>(type: "float", nullable: false),
                    C2 = table.Column<double>(type: "float", nullable: false),
                    C3 = table.Column<double>(type: "float", nullable: false),
                    C4 = table.Column<double>(type: "float", nullable: false),
                    C5 = table.Column<double>(type: "float", nullable: false),
                    C6 = table.Column<double>(type: "float", nullable: false),
                    C7 = table.Column<double>(type: "float", nullable: false),
                    C8 = table.Column<double>(type: "float", nullable: false),
                    C9 = table.Column<double>(type: "float", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TranscriticalPowerCoefficients", x => x.Id);
                });

            // CapacityRegulations is created only now because its foreign key needs
            // CRProductInformation to exist. CRProductInformationId is required. Min is a nullable
            // int and Type is nullable nvarchar(max). Products points at this table in turn, so it
            // has to precede Products.
            migrationBuilder.CreateTable(
                name: "CapacityRegulations",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    CRProductInformationId = table.Column<string>(type: "nvarchar(450)", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false, defaultValue: false),
                    Min = table.Column<int>(type: "int", nullable: true),
                    Type = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    // Primary key on the identity Id. Products.CapacityRegulationId stores this
                    // value or NULL.
                    table.PrimaryKey("PK_CapacityRegulations", x => x.Id);
                    // The cascade deletes a product information row's capacity regulations
                    // together with it. Products has no delete action on its own link to this
                    // table, so that cascading delete fails as a whole while any product still
                    // references one of the regulations.
                    table.ForeignKey(
                        name: "FK_CapacityRegulations_CRProductInformation_CRProductInformationId",
                        column: x => x.CRProductInformationId,
                        principalTable: "CRProductInformation",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // OilCompressorRelations follows Oils because of its foreign key. Module,
            // OilApplication, Refrigerant and Series are required plain text columns. None of them
            // is checked against another table, so their values only have to fit in 50 characters.
            migrationBuilder.CreateTable(
                name: "OilCompressorRelations",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    OilId = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    Module = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    OilApplication = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    Refrigerant = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    Series = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false)
                },
                constraints: table =>
                {
                    // Identity primary key. The seed rows in Up still set Id explicitly, which the
                    // SQL Server migration generator handles by switching IDENTITY_INSERT on for
                    // that insert.
                    table.PrimaryKey("PK_OilCompressorRelations", x => x.Id);
                    // Deleting an oil cascades to its relation rows. For example, deleting Oil
                    // "11" would remove the 35 seeded relations that name it (Ids 60 to 67, 69 to
                    // 79, 91 to 101 and 111 to 115).
                    table.ForeignKey(
                        name: "FK_OilCompressorRelations_Oils_OilId",
                        column: x => x.OilId,
                        principalTable: "Oils",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Coefficients is created after all sixteen tables it points at. Three links are
            // non-nullable ints (Current, Lambda and SpecificPower) and thirteen are nullable.
            // IsDeleted defaults to 0. ProductRefrigerants and the three join tables reference
            // this table, so they come later.
            migrationBuilder.CreateTable(
                name: "Coefficients",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    AsyncMotorWithInverterId = table.Column<int>(type: "int", nullable: true),
                    CSLambdaFICoefficientId = table.Column<int>(type: "int", nullable: true),
                    CSPowerFICoefficientId = table.Column<int>(type: "int", nullable: true),
                    CurrentCoefficientId = table.Column<int>(type: "int", nullable: false),
                    LambdaCoefficientId = table.Column<int>(type: "int", nullable: false),
                    LambdaCRFactorCoefficientId = table.Column<int>(type: "int", nullable: true),
                    LambdaFICoefficientId = table.Column<int>(type: "int", nullable: true),
                    LiEcoCoefficientId = table.Column<int>(type: "int", nullable: true),
                    OilCoolerCoefficientId = table.Column<int>(type: "int", nullable: true),
                    PowerCRFactorCoefficientId = table.Column<int>(type: "int", nullable: true),
                    PowerFICoefficientId = table.Column<int>(type: "int", nullable: true),
                    PowerOilPumpCoefficientId = table.Column<int>(type: "int", nullable: true),
                    SpecificPowerCoefficientId = table.Column<int>(type: "int", nullable: false),
                    SuperheatCoefficientId = table.Column<int>(type: "int", nullable: true),
                    TranscriticalMassFlowCoefficientId = table.Column<int>(type: "int", nullable: true),
                    TranscriticalPowerCoefficientId = table.Column<int>(type: "int", nullable: true),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false, defaultValue: false)
                },
                constraints: table =>
                {
                    // Identity primary key. ProductRefrigerants.CoefficientsId and the
                    // CoefficientsId column of each join table store this value.
                    table.PrimaryKey("PK_Coefficients", x => x.Id);
                    // No onDelete is given, so the foreign key uses the MigrationBuilder default
                    // of no action. SQL Server rejects deleting an AsyncMotorWithInverterData row
                    // while a coefficient set still points at it. The link must be cleared or the
                    // set deleted first. The principal column is DataSetID.
                    table.ForeignKey(
                        name: "FK_Coefficients_AsyncMotorWithInverterData_AsyncMotorWithInverterId",
                        column: x => x.AsyncMotorWithInverterId,
                        principalTable: "AsyncMotorWithInverterData",
                        principalColumn: "DataSetID");
                    // Optional link with no delete action. NULL means the set has no CS lambda FI
                    // coefficients, and a non-null value must match an existing Id.
                    table.ForeignKey(
                        name: "FK_Coefficients_CSLambdaFICoefficients_CSLambdaFICoefficientId",
                        column: x => x.CSLambdaFICoefficientId,
                        principalTable: "CSLambdaFICoefficients",
                        principalColumn: "Id");
                    // Optional link to CSPowerFICoefficients, also with no delete action. It is
                    // independent of the CS lambda link above, so either can be set without the
                    // other.
                    table.ForeignKey(
                        name: "FK_Coefficients_CSPowerFICoefficients_CSPowerFICoefficientId",
                        column: x => x.CSPowerFICoefficientId,
                        principalTable: "CSPowerFICoefficients",
                        principalColumn: "Id");
                    // Required and cascading. The column is NOT NULL, so every coefficient set
                    // must name an existing CurrentCoefficients row, and deleting that row deletes
                    // the set.
                    table.ForeignKey(
                        name: "FK_Coefficients_CurrentCoefficients_CurrentCoefficientId",
                        column: x => x.CurrentCoefficientId,
                        principalTable: "CurrentCoefficients",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Optional link to the singular-named LambdaCRFactorCoefficient table. The
                    // principal column is Id, and there is no delete action.
                    table.ForeignKey(
                        name: "FK_Coefficients_LambdaCRFactorCoefficient_LambdaCRFactorCoefficientId",
                        column: x => x.LambdaCRFactorCoefficientId,
                        principalTable: "LambdaCRFactorCoefficient",
                        principalColumn: "Id");
                    // Required, cascading link to LambdaCoefficients. This is one of the three
                    // links whose deletion removes Coefficients rows and everything that cascades
                    // from them.
                    table.ForeignKey(
                        name: "FK_Coefficients_LambdaCoefficients_LambdaCoefficientId",
                        column: x => x.LambdaCoefficientId,
                        principalTable: "LambdaCoefficients",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Optional link to LambdaFICoefficients. The principal column is DataSetID,
                    // because that table's key column carries that name.
                    table.ForeignKey(
                        name: "FK_Coefficients_LambdaFICoefficients_LambdaFICoefficientId",
                        column: x => x.LambdaFICoefficientId,
                        principalTable: "LambdaFICoefficients",
                        principalColumn: "DataSetID");
                    // Optional link to LiEcoCoefficient with no delete action. A referenced row
                    // must be detached before the database allows deleting it.
                    table.ForeignKey(
                        name: "FK_Coefficients_LiEcoCoefficient_LiEcoCoefficientId",
                        column: x => x.LiEcoCoefficientId,
                        principalTable: "LiEcoCoefficient",
                        principalColumn: "Id");
                    // Optional link to OilCoolerCoefficients, Id based, no delete action.
                    table.ForeignKey(
                        name: "FK_Coefficients_OilCoolerCoefficients_OilCoolerCoefficientId",
                        column: x => x.OilCoolerCoefficientId,
                        principalTable: "OilCoolerCoefficients",
                        principalColumn: "Id");
                    // Optional link to PowerCRFactorCoefficient. This single-row link is separate
                    // from the PowerCRCoefficients rows, which attach through their own join
                    // table.
                    table.ForeignKey(
                        name: "FK_Coefficients_PowerCRFactorCoefficient_PowerCRFactorCoefficientId",
                        column: x => x.PowerCRFactorCoefficientId,
                        principalTable: "PowerCRFactorCoefficient",
                        principalColumn: "Id");
                    // Optional link to PowerFICoefficients by DataSetID, no delete action.
                    table.ForeignKey(
                        name: "FK_Coefficients_PowerFICoefficients_PowerFICoefficientId",
                        column: x => x.PowerFICoefficientId,
                        principalTable: "PowerFICoefficients",
                        principalColumn: "DataSetID");
                    // Optional link to PowerOilPumpCoefficients by DataSetID, no delete action.
                    table.ForeignKey(
                        name: "FK_Coefficients_PowerOilPumpCoefficients_PowerOilPumpCoefficientId",
                        column: x => x.PowerOilPumpCoefficientId,
                        principalTable: "PowerOilPumpCoefficients",
                        principalColumn: "DataSetID");
                    // Required, cascading link to SpecificPowerCoefficients, the third
                    // non-nullable link. Deleting the referenced row removes the coefficient set.
                    table.ForeignKey(
                        name: "FK_Coefficients_SpecificPowerCoefficients_SpecificPowerCoefficientId",
                        column: x => x.SpecificPowerCoefficientId,
                        principalTable: "SpecificPowerCoefficients",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Optional link to SuperheatCoefficients. Refrigerants.HasSuperheatFactor is a
                    // separate flag; the schema does not tie it to whether this column is filled.
                    table.ForeignKey(
                        name: "FK_Coefficients_SuperheatCoefficients_SuperheatCoefficientId",
                        column: x => x.SuperheatCoefficientId,
                        principalTable: "SuperheatCoefficients",
                        principalColumn: "Id");
                    // Optional link to TranscriticalMassFlowCoefficients, no delete action.
                    table.ForeignKey(
                        name: "FK_Coefficients_TranscriticalMassFlowCoefficients_TranscriticalMassFlowCoefficientId",
                        column: x => x.TranscriticalMassFlowCoefficientId,
                        principalTable: "TranscriticalMassFlowCoefficients",
                        principalColumn: "Id");
                    // Optional link to TranscriticalPowerCoefficients, the last of the sixteen
                    // foreign keys on Coefficients.
                    table.ForeignKey(
                        name: "FK_Coefficients_TranscriticalPowerCoefficients_TranscriticalPowerCoefficientId",
                        column: x => x.TranscriticalPowerCoefficientId,
                        principalTable: "TranscriticalPowerCoefficients",
                        principalColumn: "Id");
                });

            // Products follows CapacityRegulations because of its optional foreign key. FIType,
            // Module, ProductName and Series are required text up to 50 characters, while
            // SeriesCode may be NULL. SupportCapacityCalc, UpdatedByDbGUI and IsDeleted default to
            // 0. MaxFrequency, MinFrequency and NominalRPM may be NULL; the other numeric columns
            // must be given.
            migrationBuilder.CreateTable(
                name: "Products",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    CapacityRegulationId = table.Column<int>(type: "int", nullable: true),
                    FIType = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false, defaultValue: false),
                    MaxFrequency = table.Column<double>(type: "float", nullable: true),
                    MaxPowerConsumptionAt50Hz = table.Column<double>(type: "float", nullable: false),
                    MinFrequency = table.Column<double>(type: "float", nullable: true),
                    Module = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    MotorVersion = table.Column<int>(type: "int", nullable: false),
                    NominalDisplacement = table.Column<double>(type: "float", nullable: false),
                    NominalRPM = table.Column<int>(type: "int", nullable: true),
                    NumberOfCylinders = table.Column<int>(type: "int", nullable: false),
                    ProductName = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    Series = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    SeriesCode = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    SupportCapacityCalc = table.Column<bool>(type: "bit", nullable: false, defaultValue: false),
                    UpdatedByDbGUI = table.Column<bool>(type: "bit", nullable: false, defaultValue: false)
                },
                constraints: table =>
                {
                    // Identity primary key. EconomizerData and ProductRefrigerants both cascade
                    // from it, so deleting a product removes their rows too.
                    table.PrimaryKey("PK_Products", x => x.Id);
                    // No delete action. A product may have no capacity regulation (NULL), but a
                    // capacity regulation referenced by any product cannot be deleted, even
                    // through the cascade from CRProductInformation.
                    table.ForeignKey(
                        name: "FK_Products_CapacityRegulations_CapacityRegulationId",
                        column: x => x.CapacityRegulationId,
                        principalTable: "CapacityRegulations",
                        principalColumn: "Id");
                });

            // Join table between coefficient sets and MechanicalCRCoefficients rows. It carries
            // one column for the set and three for the mechanical row's composite key. Both
            // foreign keys need their tables to exist, so it is created after Coefficients and
            // MechanicalCRCoefficients.
            migrationBuilder.CreateTable(
                name: "CoefficientsMechanicalCRCoefficient",
                columns: table => new
                {
                    CoefficientsId = table.Column<int>(type: "int", nullable: false),
                    MechanicalCRCoefficientId = table.Column<int>(type: "int", nullable: false),
                    MechanicalCRCoefficientRefrigerant = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    MechanicalCRCoefficientCapacityRegulation = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // The key covers all four columns, so a given set can be linked to a given
                    // mechanical row only once. Because CoefficientsId leads this key, lookups by
                    // set use it and no separate index on CoefficientsId is created.
                    table.PrimaryKey("PK_CoefficientsMechanicalCRCoefficient", x => new { x.CoefficientsId, x.MechanicalCRCoefficientId, x.MechanicalCRCoefficientRefrigerant, x.MechanicalCRCoefficientCapacityRegulation });
                    // Cascade from Coefficients: deleting a coefficient set removes its mechanical
                    // links but leaves the MechanicalCRCoefficients rows in place.
                    table.ForeignKey(
                        name: "FK_CoefficientsMechanicalCRCoefficient_Coefficients_CoefficientsId",
                        column: x => x.CoefficientsId,
                        principalTable: "Coefficients",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // The constraint name ends in "~" because it was shortened to fit the
                    // 128-character identifier limit. The foreign key copies all three key columns
                    // in key order. It cascades, so deleting a mechanical row removes its links.
                    table.ForeignKey(
                        name: "FK_CoefficientsMechanicalCRCoefficient_MechanicalCRCoefficients_MechanicalCRCoefficientId_MechanicalCRCoefficientRefrigerant_Me~",
                        columns: x => new { x.MechanicalCRCoefficientId, x.MechanicalCRCoefficientRefrigerant, x.MechanicalCRCoefficientCapacityRegulation },
                        principalTable: "MechanicalCRCoefficients",
                        principalColumns: new[] { "Id", "Refrigerant", "CapacityRegulation" },
                        onDelete: ReferentialAction.Cascade);
                });

            // Join table for coefficient sets and OilVolumeFlowCoefficients rows, with the set's
            // Id plus both parts of the flow row's key.
            migrationBuilder.CreateTable(
                name: "CoefficientsOilVolumeFlowCoefficient",
                columns: table => new
                {
                    CoefficientsId = table.Column<int>(type: "int", nullable: false),
                    OilVolumeFlowCoefficientId = table.Column<int>(type: "int", nullable: false),
                    OilVolumeFlowCoefficientCapacityRegulation = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // Three-part key, led by CoefficientsId. For example, set 4 linked to flow
                    // rows (2, 50) and (2, 100) gives two distinct join rows.
                    table.PrimaryKey("PK_CoefficientsOilVolumeFlowCoefficient", x => new { x.CoefficientsId, x.OilVolumeFlowCoefficientId, x.OilVolumeFlowCoefficientCapacityRegulation });
                    // Cascade from Coefficients: removing a set removes its oil-flow links.
                    table.ForeignKey(
                        name: "FK_CoefficientsOilVolumeFlowCoefficient_Coefficients_CoefficientsId",
                        column: x => x.CoefficientsId,
                        principalTable: "Coefficients",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Truncated name for the same length limit. It matches the two-part principal
                    // key (Id, CapacityRegulation) and cascades from the flow table.
                    table.ForeignKey(
                        name: "FK_CoefficientsOilVolumeFlowCoefficient_OilVolumeFlowCoefficients_OilVolumeFlowCoefficientId_OilVolumeFlowCoefficientCapacityRe~",
                        columns: x => new { x.OilVolumeFlowCoefficientId, x.OilVolumeFlowCoefficientCapacityRegulation },
                        principalTable: "OilVolumeFlowCoefficients",
                        principalColumns: new[] { "Id", "CapacityRegulation" },
                        onDelete: ReferentialAction.Cascade);
                });

            // Join table for coefficient sets and PowerCRCoefficients rows. Its layout is the same
            // as the oil-flow join table.
            migrationBuilder.CreateTable(
                name: "CoefficientsPowerCRCoefficient",
                columns: table => new
                {
                    CoefficientsId = table.Column<int>(type: "int", nullable: false),
                    PowerCRCoefficientId = table.Column<int>(type: "int", nullable: false),
                    PowerCRCoefficientCapacityRegulation = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // The key is led by CoefficientsId, so only the PowerCR pair needs the extra
                    // index created later in Up.
                    table.PrimaryKey("PK_CoefficientsPowerCRCoefficient", x => new { x.CoefficientsId, x.PowerCRCoefficientId, x.PowerCRCoefficientCapacityRegulation });
                    // Cascade from Coefficients: deleting a set removes its PowerCR links.
                    table.ForeignKey(
                        name: "FK_CoefficientsPowerCRCoefficient_Coefficients_CoefficientsId",
                        column: x => x.CoefficientsId,
                        principalTable: "Coefficients",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Composite foreign key to PowerCRCoefficients(Id, CapacityRegulation),
                    // cascading. This name fits within 128 characters and so is not truncated.
                    table.ForeignKey(
                        name: "FK_CoefficientsPowerCRCoefficient_PowerCRCoefficients_PowerCRCoefficientId_PowerCRCoefficientCapacityRegulation",
                        columns: x => new { x.PowerCRCoefficientId, x.PowerCRCoefficientCapacityRegulation },
                        principalTable: "PowerCRCoefficients",
                        principalColumns: new[] { "Id", "CapacityRegulation" },
                        onDelete: ReferentialAction.Cascade);
                });

            // EconomizerData stores all economizer kinds in one table (table per hierarchy), with
            // EconomizerType naming each row's kind. Columns shared by all kinds are NOT NULL.
            // Columns that belong only to CSV or to standard economizers are nullable, because
            // rows of the other kind leave them NULL. For example, a standard row fills CR and
            // InternalVolumetricRatio and leaves PressureRatio NULL.
            migrationBuilder.CreateTable(
                name: "EconomizerData",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    EcoBoreCount = table.Column<int>(type: "int", nullable: false),
                    EcoBoreDiameter = table.Column<double>(type: "float", nullable: false),
                    EcoVolumetricRatio = table.Column<double>(type: "float", nullable: false),
                    EconomizerType = table.Column<string>(type: "nvarchar(34)", maxLength: 34, nullable: false),
                    MufflerDiameter = table.Column<double>(type: "float", nullable: false),
                    ProductId = table.Column<int>(type: "int", nullable: false),
                    InternalVolumetricRatioForHighPressureRatio = table.Column<double>(type: "float", nullable: true),
                    InternalVolumetricRatioForLowPressureRatio = table.Column<double>(type: "float", nullable: true),
                    PowerConsumptionCoefficientForHighPressureRatio = table.Column<double>(type: "float", nullable: true),
                    PowerConsumptionCoefficientForLowPressureRatio = table.Column<double>(type: "float", nullable: true),
                    PressureRatio = table.Column<double>(type: "float", nullable: true),
                    CR = table.Column<int>(type: "int", nullable: true),
                    InternalVolumetricRatio = table.Column<double>(type: "float", nullable: true),
                    MaxVolumetricRatio = table.Column<double>(type: "float", nullable: true),
                    MinVolumetricRatio = table.Column<double>(type: "float", nullable: true),
                    PowerConsumptionCoefficient = table.Column<double>(type: "float", nullable: true)
                },
                constraints: table =>
                {
                    // Identity primary key. ProductId is not part of it, so a product can own any
                    // number of economizer rows.
                    table.PrimaryKey("PK_EconomizerData", x => x.Id);
                    // Cascade from Products: deleting a product deletes its economizer rows.
                    table.ForeignKey(
                        name: "FK_EconomizerData_Products_ProductId",
                        column: x => x.ProductId,
                        principalTable: "Products",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // ProductRefrigerants is created after Coefficients, Products and Refrigerants, all
            // three of which it references. IsVisible is NOT NULL with no default, so each insert
            // must state it. CoefficientsId is required, so each product/refrigerant/mode row
            // needs a coefficient set.
            migrationBuilder.CreateTable(
                name: "ProductRefrigerants",
                columns: table => new
                {
                    ProductId = table.Column<int>(type: "int", nullable: false),
                    RefrigerantCode = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    OperatingMode = table.Column<string>(type: "nvarchar(450)", nullable: false),
                    CoefficientsId = table.Column<int>(type: "int", nullable: false),
                    IsVisible = table.Column<bool>(type: "bit", nullable: false)
                },
                constraints: table =>
                {
                    // Three-part key. OperatingMode uses nvarchar(450) so the key stays within the
                    // index size limit. For example, (12, "R134a", mode A) and (12, "R134a", mode
                    // B) are distinct rows, and LimitsData must repeat all three values.
                    table.PrimaryKey("PK_ProductRefrigerants", x => new { x.ProductId, x.RefrigerantCode, x.OperatingMode });
                    // Cascade from Coefficients. Deleting a coefficient set also deletes every
                    // product/refrigerant row that uses it, and with them their limits.
                    table.ForeignKey(
                        name: "FK_ProductRefrigerants_Coefficients_CoefficientsId",
                        column: x => x.CoefficientsId,
                        principalTable: "Coefficients",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Cascade from Products, the path by which deleting a product removes its
                    // refrigerant rows.
                    table.ForeignKey(
                        name: "FK_ProductRefrigerants_Products_ProductId",
                        column: x => x.ProductId,
                        principalTable: "Products",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Cascade from Refrigerants: deleting a refrigerant code removes every
                    // ProductRefrigerants row that names it and their limits.
                    table.ForeignKey(
                        name: "FK_ProductRefrigerants_Refrigerants_RefrigerantCode",
                        column: x => x.RefrigerantCode,
                        principalTable: "Refrigerants",
                        principalColumn: "Code",
                        onDelete: ReferentialAction.Cascade);
                });

            // LimitsData hangs off one ProductRefrigerants row through a three-column foreign key.
            // RefrigerantCode and OperatingMode have the same types as the principal key columns,
            // which SQL Server requires for the key to be created. CrStep, LimitsFilenameId and
            // UserMode are required.
            migrationBuilder.CreateTable(
                name: "LimitsData",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    CrStep = table.Column<int>(type: "int", nullable: false),
                    LimitsFilenameId = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    OperatingMode = table.Column<string>(type: "nvarchar(450)", nullable: false),
                    ProductId = table.Column<int>(type: "int", nullable: false),
                    RefrigerantCode = table.Column<string>(type: "nvarchar(50)", nullable: false),
                    UserMode = table.Column<string>(type: "nvarchar(max)", nullable: false)
                },
                constraints: table =>
                {
                    // Identity primary key. Several LimitsData rows may share the same
                    // product/refrigerant/mode triple, for example one per CrStep.
                    table.PrimaryKey("PK_LimitsData", x => x.Id);
                    // Cascade from ProductRefrigerants. It is the middle link of the chain
                    // Products to ProductRefrigerants to LimitsData to LimitsRegions.
                    table.ForeignKey(
                        name: "FK_LimitsData_ProductRefrigerants_ProductId_RefrigerantCode_OperatingMode",
                        columns: x => new { x.ProductId, x.RefrigerantCode, x.OperatingMode },
                        principalTable: "ProductRefrigerants",
                        principalColumns: new[] { "ProductId", "RefrigerantCode", "OperatingMode" },
                        onDelete: ReferentialAction.Cascade);
                });

            // LimitsRegions stores region points as text in PointsJson (nvarchar(max)). The
            // database stores any text there and does not check that it is JSON. TypeIdentifier is
            // required and up to 50 characters.
            migrationBuilder.CreateTable(
                name: "LimitsRegions",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    LimitsDataId = table.Column<int>(type: "int", nullable: false),
                    PointsJson = table.Column<string>(type: "nvarchar(max)", maxLength: -1, nullable: false),
                    TypeIdentifier = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_LimitsRegions", x => x.Id);
                    // Cascade from LimitsData. This is the last step of the delete chain, so
                    // removing a product, refrigerant or coefficient set ends up clearing these
                    // region rows too.
                    table.ForeignKey(
                        name: "FK_LimitsRegions_LimitsData_LimitsDataId",
                        column: x => x.LimitsDataId,
                        principalTable: "LimitsData",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Seeds the eleven capacity-step rows. IsDeleted is left out and so takes its column
            // default of 0. AvailableCapacitySteps holds semicolon-separated integers; in each
            // seeded row they ascend and end at "100". The longest, "17;33;50;66;83;100", is 18
            // characters, within the 50 limit. Rows appear in ordinal key order, which is why
            // "2cyltandemstd" follows "2cylstd".
            migrationBuilder.InsertData(
                table: "CRProductInformation",
                columns: new[] { "Id", "AvailableCapacitySteps" },
                values: new object[,]
                {
                    { "2cylstd", "100" },
                    { "2cyltandemstd", "50;100" },
                    { "4cylstd", "50;100" },
                    { "4cyltandemstd", "25;50;75;100" },
                    { "6cylstd", "33;66;100" },
                    { "6cyltandemstd", "17;33;50;66;83;100" },
                    { "8cylstd", "50;75;100" },
                    { "CSH", "25;50;75;100" },
                    { "CSH6", "25;50;75;100" },
                    { "CSHP", "100" },
                    { "CSW", "25;50;75;100" }
                });

            // Seeds nineteen oils. The rows are ordered by their text keys, so "10" and "1000"
            // come before "11" and "2". CompressorSuffix is NULL for six oils ("1000", "50", "51",
            // "52", "60", "70"). Name is not unique: "5" and "6" share a name and differ only in
            // suffix. These rows must exist before the relation rows below.
            migrationBuilder.InsertData(
                table: "Oils",
                columns: new[] { "Id", "Abbreviation", "CompressorSuffix", "Description", "Name" },
                values: new object[,]
                {
                    { "1", "POE", "Y", "Polyolester", "BSE32" },
                    { "10", "POE", "Y", "Polyolester", "BSE170L" },
                    { "1000", "MOAB", null, "Mineral Alkylbenzol Mixture", "B5.2" },
                    { "11", "POE", "Y", "Polyolester", "BSE170" },
                    { "2", "POE", "Y", "Polyolester", "BSE35K" },
                    { "20", "PAG", "Z", "Polyalkylenglykol", "BSG68K" },
                    { "21", "PAG", "Z", "Polyalkylenglykol", "B-PAG220" },
                    { "3", "POE", "Y", "Polyolester", "BSE55" },
                    { "30", "PAO", "P", "Polyalphaolefin", "SHC226E" },
                    { "31", "PAO", "P", "Polyalphaolefin", "SHC230" },
                    { "4", "POE", "K", "Polyolester", "BSE60K" },
                    { "40", "PVE", "V", "Polyvinylether", "BVC32" },
                    { "5", "POE", "Y", "Polyolester", "BSE85K" },
                    { "50", "CE", null, "Komplexester", "B150SH" },
                    { "51", "CE", null, "Komplexester", "B320SH" },
                    { "52", "CE", null, "Komplexester", "B320SX" },
                    { "6", "POE", "K", "Polyolester", "BSE85K" },
                    { "60", "AB", null, "Alkylbenzol", "B100" },
                    { "70", "MO", null, "Mineral", "Reniso KC68" }
                });

            // Seeds 125 relations with explicit Ids 1 to 125 into an identity column. After such
            // an insert SQL Server continues numbering above the highest value, so the next
            // generated Id is 126. Every OilId used here is one of the nineteen seeded oils.
            // Refrigerant, Module and Series are plain text and are not checked against other
            // tables.
            migrationBuilder.InsertData(
                table: "OilCompressorRelations",
                columns: new[] { "Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series" },
                values: new object[,]
                {
                    { 1, "VELVORA", "STANDARD", "1", "R134a", "All" },
                    { 2, "VELVORA", "STANDARD", "1", "R404A", "All" },
                    { 3, "VELVORA", "STANDARD", "1", "R407A", "All" },
                    { 4, "VELVORA", "STANDARD", "1", "R407C", "All" },
                    { 5, "VELVORA", "STANDARD", "1", "R407F", "All" },
                    { 6, "VELVORA", "STANDARD", "1", "R410A", "All" },
                    { 7, "VELVORA", "STANDARD", "1", "R448A", "All" },
                    { 8, "VELVORA", "STANDARD", "1", "R449A", "All" },
                    { 9, "VELVORA", "STANDARD", "1", "R450A", "All" },
                    { 10, "VELVORA", "STANDARD", "1", "R454C", "All" },
                    { 11, "VELVORA", "STANDARD", "1", "R455A", "All" },
                    { 12, "VELVORA", "STANDARD", "1", "R507A", "All" },
                    { 13, "VELVORA", "STANDARD", "1", "R513A", "All" },
                    { 14, "VELVORA", "STANDARD", "1", "R515B", "All" },
                    { 15, "VELVORA", "STANDARD", "1", "R1234yf", "All" },
                    { 16, "VELVORA", "STANDARD", "1", "R1234ze", "All" },
                    { 17, "VELVORA", "STANDARD", "1", "R1234ze(E)", "All" },
                    { 18, "VELVORA", "Optional", "3", "R134a", "All" },
                    { 19, "VELVORA", "Optional", "3", "R404A", "All" },
                    { 20, "VELVORA", "Optional", "3", "R407A", "All" },
                    { 21, "VELVORA", "Optional", "3", "R407C", "All" },
                    { 22, "VELVORA", "Optional", "3", "R407F", "All" },
                    { 23, "VELVORA", "Optional", "3", "R410A", "All" },
                    { 24, "VELVORA", "Optional", "3", "R448A", "All" },
                    { 25, "VELVORA", "Optional", "3", "R449A", "All" },
                    { 26, "VELVORA", "Optional", "3", "R450A", "All" },
                    { 27, "VELVORA", "Optional", "3", "R454C", "All" },
                    { 28, "VELVORA", "Optional", "3", "R455A", "All" },
                    { 29, "VELVORA", "Optional", "3", "R507A", "All" },
                    { 30, "VELVORA", "Optional", "3", "R513A", "All" },
                    { 31, "VELVORA", "Optional", "3", "R515B", "All" },
                    { 32, "VELVORA", "Optional", "3", "R1234yf", "All" },
                    { 33, "VELVORA", "Optional", "3", "R1234ze", "All" },
                    { 34, "VELVORA", "Optional", "3", "R1234ze(E)", "All" },
                    { 35, "VELVORA", "Optional", "5", "R134a", "All" },
                    { 36, "VELVORA", "Optional", "5", "R404A", "All" },
                    { 37, "VELVORA", "Optional", "5", "R407A", "All" },
                    { 38, "VELVORA", "Optional", "5", "R407C", "All" },
                    { 39, "VELVORA", "Optional", "5", "R407F", "All" },
                    { 40, "VELVORA", "Optional", "5", "R410A", "All" },
                    { 41, "VELVORA", "Optional", "5", "R448A", "All" },
                    { 42, "VELVORA", "Optional", "5", "R449A", "All" },
                    { 43, "VELVORA", "Optional", "5", "R450A", "All" },
                    { 44, "VELVORA", "Optional", "5", "R454C", "All" },
                    { 45, "VELVORA", "Optional", "5", "R455A", "All" },
                    { 46, "VELVORA", "Optional", "5", "R507A", "All" },
                    { 47, "VELVORA", "Optional", "5", "R513A", "All" },
                    { 48, "VELVORA", "Optional", "5", "R515B", "All" },
                    { 49, "VELVORA", "Optional", "5", "R1234yf", "All" },
                    { 50, "VELVORA", "Optional", "5", "R1234ze", "All" },
                    { 51, "VELVORA", "Optional", "5", "R1234ze(E)", "All" },
                    { 52, "VELVORA", "STANDARD", "20", "R290", "All" },
                    { 53, "VELVORA", "STANDARD", "20", "R1270", "All" },
                    { 54, "VELVORA", "STANDARD", "4", "R744", "All" },
                    { 55, "VELVORA", "Optional", "6", "R744", "All" },
                    { 56, "VELVORA", "Heatpump", "20", "R744", "All" },
                    { 57, "VELVORA", "STANDARD", "1000", "R22", "All" },
                    { 58, "CS", "STANDARD", "50", "R22", "HCS" },
                    { 59, "CS", "Reduced condensing temperature", "60", "R22", "HCS" },
                    { 60, "CS", "STANDARD", "11", "R134a", "HCS" },
                    { 61, "CS", "STANDARD", "11", "R404A", "HCS" },
                    { 62, "CS", "STANDARD", "11", "R407A", "HCS" },
                    { 63, "CS", "STANDARD", "11", "R407F", "HCS" },
                    { 64, "CS", "STANDARD", "11", "R448A", "HCS" },
                    { 65, "CS", "STANDARD", "11", "R449A", "HCS" },
                    { 66, "CS", "STANDARD", "11", "R454C", "HCS" },
                    { 67, "CS", "STANDARD", "11", "R507A", "HCS" },
                    { 68, "CS", "Chinese market", "52", "R245fa", "China" },
                    { 69, "CS", "STANDARD", "11", "R134a", "CSH.5" },
                    { 70, "CS", "STANDARD", "11", "R404A", "CSH.5" },
                    { 71, "CS", "STANDARD", "11", "R407A", "CSH.5" },
                    { 72, "CS", "STANDARD", "11", "R407C", "CSH.5" },
                    { 73, "CS", "STANDARD", "11", "R407F", "CSH.5" },
                    { 74, "CS", "STANDARD", "11", "R450A", "CSH.5" },
                    { 75, "CS", "STANDARD", "11", "R507A", "CSH.5" },
                    { 76, "CS", "STANDARD", "11", "R513A", "CSH.5" },
                    { 77, "CS", "STANDARD", "11", "R515B", "CSH.5" },
                    { 78, "CS", "STANDARD", "11", "R1234yf", "CSH.5" },
                    { 79, "CS", "STANDARD", "11", "R1234ze(E) ", "CSH.5" },
                    { 80, "CS", "STANDARD", "10", "R134a", "CSH.6" },
                    { 81, "CS", "STANDARD", "10", "R404A", "CSH.6" },
                    { 82, "CS", "STANDARD", "10", "R407A", "CSH.6" },
                    { 83, "CS", "STANDARD", "10", "R407C", "CSH.6" },
                    { 84, "CS", "STANDARD", "10", "R407F", "CSH.6" },
                    { 85, "CS", "STANDARD", "10", "R450A", "CSH.6" },
                    { 86, "CS", "STANDARD", "10", "R507A", "CSH.6" },
                    { 87, "CS", "STANDARD", "10", "R513A", "CSH.6" },
                    { 88, "CS", "STANDARD", "10", "R515B", "CSH.6" },
                    { 89, "CS", "STANDARD", "10", "R1234yf", "CSH.6" },
                    { 90, "CS", "STANDARD", "10", "R1234ze(E) ", "CSH.6" },
                    { 91, "CS", "Condensing temperature above 60C", "11", "R134a", "CSH.6" },
                    { 92, "CS", "Condensing temperature above 60C", "11", "R404A", "CSH.6" },
                    { 93, "CS", "Condensing temperature above 60C", "11", "R407A", "CSH.6" },
                    { 94, "CS", "Condensing temperature above 60C", "11", "R407C", "CSH.6" },
                    { 95, "CS", "Condensing temperature above 60C", "11", "R407F", "CSH.6" },
                    { 96, "CS", "Condensing temperature above 60C", "11", "R450A", "CSH.6" },
                    { 97, "CS", "Condensing temperature above 60C", "11", "R507A", "CSH.6" },
                    { 98, "CS", "Condensing temperature above 60C", "11", "R513A", "CSH.6" },
                    { 99, "CS", "Condensing temperature above 60C", "11", "R515B", "CSH.6" },
                    { 100, "CS", "Condensing temperature above 60C", "11", "R1234yf", "CSH.6" },
                    { 101, "CS", "Condensing temperature above 60C", "11", "R1234ze(E) ", "CSH.6" },
                    { 102, "CS", "STANDARD", "51", "R22", "CSH.5" },
                    { 103, "CS", "STANDARD", "31", "R290", "CSHP" },
                    { 104, "CS", "STANDARD", "21", "R290", "CSPro" },
                    { 105, "CS", "STANDARD", "21", "R600a", "CSPro" },
                    { 106, "CS", "STANDARD", "21", "R1270", "CSPro" },
                    { 107, "OS", "STANDARD", "70", "R717", "All" },
                    { 108, "OS", "Optional", "30", "R717", "All" },
                    { 109, "OS", "STANDARD", "50", "R22", "All" },
                    { 110, "OS", "Optional", "60", "R22", "All" },
                    { 111, "OS", "STANDARD", "11", "R134a", "All" },
                    { 112, "OS", "STANDARD", "11", "R404A", "All" },
                    { 113, "OS", "STANDARD", "11", "R407A", "All" },
                    { 114, "OS", "STANDARD", "11", "R407F", "All" },
                    { 115, "OS", "STANDARD", "11", "R507A", "All" },
                    { 116, "ESH", "STANDARD", "40", "R32", "Orbit" },
                    { 117, "ESH", "STANDARD", "40", "R410A", "Orbit" },
                    { 118, "ESH", "STANDARD", "40", "R452B", "Orbit" },
                    { 119, "ESH", "STANDARD", "40", "R454B", "Orbit" },
                    { 120, "ESH", "STANDARD", "20", "R290", "OrbitPro" },
                    { 121, "ESH", "STANDARD", "2", "R134a", "ESH7" },
                    { 122, "ESH", "STANDARD", "2", "R404A", "ESH7" },
                    { 123, "ESH", "STANDARD", "2", "R407C", "ESH7" },
                    { 124, "ESH", "STANDARD", "2", "R507A", "ESH7" },
                    { 125, "ESH", "STANDARD", "1000", "R22", "ESH7" }
                });

            // EF Core adds an index for each foreign key that is not already the leading part of a
            // key. CapacityRegulations.CRProductInformationId gets one, which speeds up finding a
            // product information row's regulations and the check made when that row is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_CapacityRegulations_CRProductInformationId",
                table: "CapacityRegulations",
                column: "CRProductInformationId");

            // This is the first of sixteen single-column indexes on Coefficients, one per foreign
            // key. They let the database find the sets that reference a given coefficient row,
            // which it needs when deleting that row, whether the delete cascades or is rejected.
            migrationBuilder.CreateIndex(
                name: "IX_Coefficients_AsyncMotorWithInverterId",
                table: "Coefficients",
                column: "AsyncMotorWithInverterId");

            migrationBuilder.CreateIndex(
                name: "IX_Coefficients_CSLambdaFICoefficientId",
                table: "Coefficients",
                column: "CSLambdaFICoefficientId");

            migrationBuilder.CreateIndex(
                name: "IX_Coefficients_CSPowerFICoefficientId",
                table: "Coefficients",
                column: "CSPowerFICoefficientId");

            // Index behind the cascading CurrentCoefficients link. When a current-coefficient row
            // is deleted, SQL Server uses it to find the sets to remove.
            migrationBuilder.CreateIndex(
                name: "IX_Coefficients_CurrentCoefficientId",
                table: "Coefficients",
                column: "CurrentCoefficientId");

            // Index behind the cascading LambdaCoefficients link.
            migrationBuilder.CreateIndex(
                name: "IX_Coefficients_LambdaCoefficientId",
                table: "Coefficients",
                column: "LambdaCoefficientId");

            migrationBuilder.CreateIndex(
                name: "IX_Coefficients_LambdaCRFactorCoefficientId",
                table: "Coefficients",
                column: "LambdaCRFactorCoefficientId");

            migrationBuilder.CreateIndex(
                name: "IX_Coefficients_LambdaFICoefficientId",
                table: "Coefficients",
                column: "LambdaFICoefficientId");

            migrationBuilder.CreateIndex(
                name: "IX_Coefficients_LiEcoCoefficientId",
                table: "Coefficients",
                column: "LiEcoCoefficientId");

            migrationBuilder.CreateIndex(
                name: "IX_Coefficients_OilCoolerCoefficientId",
                table: "Coefficients",
                column: "OilCoolerCoefficientId");

            migrationBuilder.CreateIndex(
                name: "IX_Coefficients_PowerCRFactorCoefficientId",
                table: "Coefficients",
                column: "PowerCRFactorCoefficientId");

            migrationBuilder.CreateIndex(
                name: "IX_Coefficients_PowerFICoefficientId",
                table: "Coefficients",
                column: "PowerFICoefficientId");

            migrationBuilder.CreateIndex(
                name: "IX_Coefficients_PowerOilPumpCoefficientId",
                table: "Coefficients",
                column: "PowerOilPumpCoefficientId");

            // Index behind the third cascading link, to SpecificPowerCoefficients.
            migrationBuilder.CreateIndex(
                name: "IX_Coefficients_SpecificPowerCoefficientId",
                table: "Coefficients",
                column: "SpecificPowerCoefficientId");

            migrationBuilder.CreateIndex(
                name: "IX_Coefficients_SuperheatCoefficientId",
                table: "Coefficients",
                column: "SuperheatCoefficientId");

            migrationBuilder.CreateIndex(
                name: "IX_Coefficients_TranscriticalMassFlowCoefficientId",
                table: "Coefficients",
                column: "TranscriticalMassFlowCoefficientId");

            migrationBuilder.CreateIndex(
                name: "IX_Coefficients_TranscriticalPowerCoefficientId",
                table: "Coefficients",
                column: "TranscriticalPowerCoefficientId");

            // Covers the three-column foreign key to MechanicalCRCoefficients, in the same column
            // order. The name is cut at the 128-character limit, marked by "~". No index on
            // CoefficientsId alone is needed, as it leads the table's key.
            migrationBuilder.CreateIndex(
                name: "IX_CoefficientsMechanicalCRCoefficient_MechanicalCRCoefficientId_MechanicalCRCoefficientRefrigerant_MechanicalCRCoefficientCapa~",
                table: "CoefficientsMechanicalCRCoefficient",
                columns: new[] { "MechanicalCRCoefficientId", "MechanicalCRCoefficientRefrigerant", "MechanicalCRCoefficientCapacityRegulation" });

            // Composite index for the oil-flow foreign key. Its name fits the limit and stays
            // whole.
            migrationBuilder.CreateIndex(
                name: "IX_CoefficientsOilVolumeFlowCoefficient_OilVolumeFlowCoefficientId_OilVolumeFlowCoefficientCapacityRegulation",
                table: "CoefficientsOilVolumeFlowCoefficient",
                columns: new[] { "OilVolumeFlowCoefficientId", "OilVolumeFlowCoefficientCapacityRegulation" });

            // Composite index for the PowerCR foreign key, in key order (Id, then
            // CapacityRegulation).
            migrationBuilder.CreateIndex(
                name: "IX_CoefficientsPowerCRCoefficient_PowerCRCoefficientId_PowerCRCoefficientCapacityRegulation",
                table: "CoefficientsPowerCRCoefficient",
                columns: new[] { "PowerCRCoefficientId", "PowerCRCoefficientCapacityRegulation" });

            // Index for EconomizerData.ProductId, used when listing or cascade-deleting a
            // product's economizer rows.
            migrationBuilder.CreateIndex(
                name: "IX_EconomizerData_ProductId",
                table: "EconomizerData",
                column: "ProductId");

            // Matches the three-column foreign key to ProductRefrigerants exactly, so limits for
            // one product, refrigerant and mode are found without a scan.
            migrationBuilder.CreateIndex(
                name: "IX_LimitsData_ProductId_RefrigerantCode_OperatingMode",
                table: "LimitsData",
                columns: new[] { "ProductId", "RefrigerantCode", "OperatingMode" });

            // Index for LimitsRegions.LimitsDataId, used by the last cascade in the chain.
            migrationBuilder.CreateIndex(
                name: "IX_LimitsRegions_LimitsDataId",
                table: "LimitsRegions",
                column: "LimitsDataId");

            // Index for OilCompressorRelations.OilId, used when listing an oil's relations and
            // when an oil is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_OilCompressorRelations_OilId",
                table: "OilCompressorRelations",
                column: "OilId");

            // ProductRefrigerants gets indexes on CoefficientsId and RefrigerantCode but not on
            // ProductId, because ProductId already leads the primary key.
            migrationBuilder.CreateIndex(
                name: "IX_ProductRefrigerants_CoefficientsId",
                table: "ProductRefrigerants",
                column: "CoefficientsId");

            // Supports the cascade from Refrigerants and lookups of all products for one
            // refrigerant code.
            migrationBuilder.CreateIndex(
                name: "IX_ProductRefrigerants_RefrigerantCode",
                table: "ProductRefrigerants",
                column: "RefrigerantCode");

            // Index for the optional Products.CapacityRegulationId foreign key. The database uses
            // it to check whether a capacity regulation is still referenced before deleting it.
            migrationBuilder.CreateIndex(
                name: "IX_Products_CapacityRegulationId",
                table: "Products",
                column: "CapacityRegulationId");

            // Unique index on ProductName. A second product with the same name fails on insert or
            // update. Matching follows the database collation, so whether names differing only in
            // case collide depends on that collation.
            migrationBuilder.CreateIndex(
                name: "IX_Products_ProductName",
                table: "Products",
                column: "ProductName",
                unique: true);
        }

        /// <summary>
        /// Removes everything Up created. Each DropTable also removes that table's keys, indexes
        /// and rows, so no DropIndex, DropForeignKey or DeleteData calls are needed, and all stored
        /// data is lost. The order puts every table that holds a foreign key ahead of the table it
        /// references; swapping two of them would fail on the constraint.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The three join tables go first because they reference both Coefficients and the
            // mechanical, oil-flow and PowerCR tables dropped after them.
            migrationBuilder.DropTable(
                name: "CoefficientsMechanicalCRCoefficient");

            migrationBuilder.DropTable(
                name: "CoefficientsOilVolumeFlowCoefficient");

            migrationBuilder.DropTable(
                name: "CoefficientsPowerCRCoefficient");

            // EconomizerData references Products, so it has to go before Products further down.
            migrationBuilder.DropTable(
                name: "EconomizerData");

            // The two hint tables have no foreign keys in either direction, so their place in this
            // sequence does not matter.
            migrationBuilder.DropTable(
                name: "FirstPositionHintsForProducts");

            // LimitsRegions references LimitsData and is dropped before it.
            migrationBuilder.DropTable(
                name: "LimitsRegions");

            // OilCompressorRelations references Oils and is dropped before Oils.
            migrationBuilder.DropTable(
                name: "OilCompressorRelations");

            migrationBuilder.DropTable(
                name: "SecondPositionHintsForProducts");

            // The mechanical, oil-flow and PowerCR coefficient tables can go now that the join
            // tables referencing them are gone.
            migrationBuilder.DropTable(
                name: "MechanicalCRCoefficients");

            migrationBuilder.DropTable(
                name: "OilVolumeFlowCoefficients");

            migrationBuilder.DropTable(
                name: "PowerCRCoefficients");

            // LimitsData references ProductRefrigerants and so precedes it.
            migrationBuilder.DropTable(
                name: "LimitsData");

            // Oils is safe to drop once OilCompressorRelations is gone.
            migrationBuilder.DropTable(
                name: "Oils");

            // ProductRefrigerants references Coefficients, Products and Refrigerants, so it is
            // dropped before all three.
            migrationBuilder.DropTable(
                name: "ProductRefrigerants");

            // Coefficients has to go before the sixteen coefficient tables it references, which
            // follow.
            migrationBuilder.DropTable(
                name: "Coefficients");

            // Products references CapacityRegulations and must be dropped before it, near the end
            // of this sequence.
            migrationBuilder.DropTable(
                name: "Products");

            migrationBuilder.DropTable(
                name: "Refrigerants");

            // From here to the end of the coefficient tables nothing else references them any
            // more, so their order among themselves is free.
            migrationBuilder.DropTable(
                name: "AsyncMotorWithInverterData");

            migrationBuilder.DropTable(
                name: "CSLambdaFICoefficients");

            migrationBuilder.DropTable(
                name: "CSPowerFICoefficients");

            migrationBuilder.DropTable(
                name: "CurrentCoefficients");

            migrationBuilder.DropTable(
                name: "LambdaCRFactorCoefficient");

            migrationBuilder.DropTable(
                name: "LambdaCoefficients");

            migrationBuilder.DropTable(
                name: "LambdaFICoefficients");

            migrationBuilder.DropTable(
                name: "LiEcoCoefficient");

            migrationBuilder.DropTable(
                name: "OilCoolerCoefficients");

            migrationBuilder.DropTable(
                name: "PowerCRFactorCoefficient");

            migrationBuilder.DropTable(
                name: "PowerFICoefficients");

            migrationBuilder.DropTable(
                name: "PowerOilPumpCoefficients");

            migrationBuilder.DropTable(
                name: "SpecificPowerCoefficients");

            migrationBuilder.DropTable(
                name: "SuperheatCoefficients");

            migrationBuilder.DropTable(
                name: "TranscriticalMassFlowCoefficients");

            migrationBuilder.DropTable(
                name: "TranscriticalPowerCoefficients");

            // CapacityRegulations references CRProductInformation, so it precedes the final drop.
            migrationBuilder.DropTable(
                name: "CapacityRegulations");

            migrationBuilder.DropTable(
                name: "CRProductInformation");
        }

        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            // Model-wide settings. LazyLoading true means navigations are loaded through proxies
            // the first time they are read. ChangeTracking false means the proxies do not raise
            // change notifications. MaxIdentifierLength 128 is the SQL Server limit that makes
            // longer constraint and index names end with "~".
            modelBuilder
                .HasAnnotation("ProductVersion", "10.0.1")
                .HasAnnotation("Proxies:ChangeTracking", false)
                .HasAnnotation("Proxies:CheckEquality", false)
                .HasAnnotation("Proxies:LazyLoading", true)
                .HasAnnotation("Relational:MaxIdentifierLength", 128);

            // Makes int keys SQL Server IDENTITY columns by default, matching the
            // "SqlServer:Identity" annotations on the tables in Up.
            SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder);

            // Entities are named by full type-name strings rather than typeof, so this model holds
            // only names, shapes and relationships. The first block per entity covers properties,
            // keys, indexes and tables; relationships are declared further down.
            modelBuilder.Entity("Domain.Models.BriroLixEntities.CRProductInformation", b =>
                {
                    // Marked ValueGeneratedOnAdd, but the column in Up has neither identity nor
                    // default, so no value comes from the database. Every seeded row supplies its
                    // Id explicitly.
                    b.Property<string>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("nvarchar(450)");

                    b.Property<string>("AvailableCapacitySteps")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    // IsDeleted has a database default of false. Because that equals the CLR
                    // default, EF leaves the column out of an insert when the value is false and
                    // lets the database fill it. A true value is sent explicitly.
                    b.Property<bool>("IsDeleted")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bit")
                        .HasDefaultValue(false);

                    b.HasKey("Id");

                    // A null schema maps the table to the connection's default schema, the same
                    // place Up creates it.
                    b.ToTable("CRProductInformation", (string)null);

                    // The seed rows EF compares against later versions of the model to emit
                    // InsertData, UpdateData or DeleteData. They are listed in a different order
                    // from the InsertData call in Up, which matters nothing since rows are matched
                    // by Id. IsDeleted is stated as false here, while Up omits it and relies on
                    // the column default.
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

            // CapacityRegulation: identity Id, required CRProductInformationId and optional Min
            // and Type. Its required, cascading link to CRProductInformation is declared in the
            // relationships section.
            modelBuilder.Entity("Domain.Models.BriroLixEntities.CapacityRegulation", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    // Turns the Id property into a SQL Server IDENTITY column. This statement and
                    // the model-wide identity setting both describe the "1, 1" annotation used in
                    // Up.
                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    // IsRequired keeps the column NOT NULL, which matches the required
                    // relationship declared later. nvarchar(450) repeats the principal key's type.
                    b.Property<string>("CRProductInformationId")
                        .IsRequired()
                        .HasColumnType("nvarchar(450)");

                    b.Property<bool>("IsDeleted")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bit")
                        .HasDefaultValue(false);

                    // int? makes Min optional both in the class and in the column.
                    b.Property<int?>("Min")
                        .HasColumnType("int");

                    b.Property<string>("Type")
                        .HasColumnType("nvarchar(max)");

                    b.HasKey("Id");

                    b.HasIndex("CRProductInformationId");

                    b.ToTable("CapacityRegulations", (string)null);
                });

            // Coefficients carries sixteen foreign-key properties: int for the three required
            // links and int? for the thirteen optional ones. Whether EF treats each relationship
            // as required follows from that nullability together with the IsRequired calls further
            // down.
            modelBuilder.Entity("Domain.Models.BriroLixEntities.Coefficients", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    // Nullable, so a set can exist without motor-with-inverter data. The principal
                    // property is named Id but maps to the DataSetID column.
                    b.Property<int?>("AsyncMotorWithInverterId")
                        .HasColumnType("int");

                    b.Property<int?>("CSLambdaFICoefficientId")
                        .HasColumnType("int");

                    b.Property<int?>("CSPowerFICoefficientId")
                        .HasColumnType("int");

                    // Non-nullable int, which makes the CurrentCoefficient relationship required
                    // and allows the cascade declared for it.
                    b.Property<int>("CurrentCoefficientId")
                        .HasColumnType("int");

                    // Soft-delete flag with database default false. The same insert rule applies
                    // as for CRProductInformation.IsDeleted.
                    b.Property<bool>("IsDeleted")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bit")
                        .HasDefaultValue(false);

                    b.Property<int?>("LambdaCRFactorCoefficientId")
                        .HasColumnType("int");

                    // Required foreign key to LambdaCoefficient.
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

                    // Required foreign key to SpecificPowerCoefficient.
                    b.Property<int>("SpecificPowerCoefficientId")
                        .HasColumnType("int");

                    b.Property<int?>("SuperheatCoefficientId")
                        .HasColumnType("int");

                    b.Property<int?>("TranscriticalMassFlowCoefficientId")
                        .HasColumnType("int");

                    b.Property<int?>("TranscriticalPowerCoefficientId")
                        .HasColumnType("int");

                    b.HasKey("Id");

                    // One HasIndex per foreign key, matching the sixteen CreateIndex calls on
                    // Coefficients in Up. Removing one here would make the next migration drop the
                    // matching index.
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

                    b.ToTable("Coefficients", (string)null);
                });

            // Base entity of the economizer hierarchy. The properties listed here are shared by
            // all kinds and are the NOT NULL columns of EconomizerData; the derived entities add
            // their own columns at the end of the model.
            modelBuilder.Entity("Domain.Models.BriroLixEntities.EconomizerData", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<int>("EcoBoreCount")
                        .HasColumnType("int");

                    b.Property<double>("EcoBoreDiameter")
                        .HasColumnType("float");

                    b.Property<double>("EcoVolumetricRatio")
                        .HasColumnType("float");

                    // This string property is also the discriminator. It is required and limited
                    // to 34 characters, so every type name stored in it must fit;
                    // "StandardEconomizerData", with 22 characters, is the longest value set in
                    // the model.
                    b.Property<string>("EconomizerType")
                        .IsRequired()
                        .HasMaxLength(34)
                        .HasColumnType("nvarchar(34)");

                    b.Property<double>("MufflerDiameter")
                        .HasColumnType("float");

                    // Foreign key to Product. Its relationship, declared later, has no reference
                    // navigation on this side.
                    b.Property<int>("ProductId")
                        .HasColumnType("int");

                    b.HasKey("Id");

                    b.HasIndex("ProductId");

                    b.ToTable("EconomizerData", (string)null);

                    // Rows of the base type itself are stored with discriminator "EconomizerData".
                    // The derived types set their own values when they are configured.
                    b.HasDiscriminator<string>("EconomizerType").HasValue("EconomizerData");

                    // Table per hierarchy: the base and both derived types share the single
                    // EconomizerData table instead of getting one table each.
                    b.UseTphMappingStrategy();
                });

            // FirstPositionHintsForProduct has a composite key and no relationships in this model,
            // matching a table with no foreign keys.
            modelBuilder.Entity("Domain.Models.BriroLixEntities.FirstPositionHintsForProduct", b =>
                {
                    b.Property<int>("ProductId")
                        .HasColumnType("int");

                    // HasMaxLength without IsRequired. Because the column is part of the key it is
                    // still non-null, as the nullable: false on this column in Up shows.
                    b.Property<string>("RefrigerantCode")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<int?>("AsercomHint")
                        .HasColumnType("int");

                    b.Property<int?>("TentativeDataHint")
                        .HasColumnType("int");

                    b.HasKey("ProductId", "RefrigerantCode");

                    b.ToTable("FirstPositionHintsForProducts", (string)null);
                });

            // LimitsData: identity Id plus the three columns that point at one ProductRefrigerant.
            // The relationship itself is declared later with a three-part foreign key.
            modelBuilder.Entity("Domain.Models.BriroLixEntities.LimitsData", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<int>("CrStep")
                        .HasColumnType("int");

                    b.Property<string>("LimitsFilenameId")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    // nvarchar(450) matches ProductRefrigerant.OperatingMode, the key column this
                    // one references.
                    b.Property<string>("OperatingMode")
                        .IsRequired()
                        .HasColumnType("nvarchar(450)");

                    b.Property<int>("ProductId")
                        .HasColumnType("int");

                    // The column type nvarchar(50) is fixed here without HasMaxLength, so the
                    // table column carries no maxLength annotation. The type still matches the
                    // principal RefrigerantCode, which the foreign key needs.
                    b.Property<string>("RefrigerantCode")
                        .IsRequired()
                        .HasColumnType("nvarchar(50)");

                    // Required with no length limit (nvarchar(max)), so the schema accepts text of
                    // any length here.
                    b.Property<string>("UserMode")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b.HasKey("Id");

                    // Composite index in the order of the foreign key columns. It is the
                    // model-side twin of the LimitsData index in Up.
                    b.HasIndex("ProductId", "RefrigerantCode", "OperatingMode");

                    b.ToTable("LimitsData", (string)null);
                });

            // LimitsRegions: identity Id, required LimitsDataId, and the region data in PointsJson
            // and TypeIdentifier.
            modelBuilder.Entity("Domain.Models.BriroLixEntities.LimitsRegions", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<int>("LimitsDataId")
                        .HasColumnType("int");

                    // HasMaxLength(-1) marks an unbounded column, matching nvarchar(max) and the
                    // maxLength: -1 on the column in Up.
                    b.Property<string>("PointsJson")
                        .IsRequired()
                        .HasMaxLength(-1)
                        .HasColumnType("nvarchar(max)");

                    // HasJsonPropertyName sets a name, "RegionType", for JSON mapping only. The
                    // table column stays TypeIdentifier, as the CreateTable call in Up shows.
                    b.Property<string>("TypeIdentifier")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)")
                        .HasJsonPropertyName("RegionType");

                    b.HasKey("Id");

                    b.HasIndex("LimitsDataId");

                    b.ToTable("LimitsRegions", (string)null);
                });

            // Oil's Id has no ValueGeneratedOnAdd, unlike CRProductInformation's, so EF expects
            // the caller to supply every key, as the seed rows do.
            modelBuilder.Entity("Domain.Models.BriroLixEntities.Oil", b =>
                {
                    b.Property<string>("Id")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<string>("Abbreviation")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    // No HasMaxLength. The nvarchar(1) column type alone limits the suffix to one
                    // character. The property is not required, so rows without a suffix store
                    // NULL.
                    b.Property<string>("CompressorSuffix")
                        .HasColumnType("nvarchar(1)");

                    b.Property<string>("Description")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.HasKey("Id");

                    b.ToTable("Oils", (string)null);

                    // The nineteen oil seed rows. Those without a suffix simply omit
                    // CompressorSuffix, which gives the NULL that the InsertData call in Up writes
                    // explicitly. Changing a value here makes the next migration emit an
                    // UpdateData for that Id.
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

            // OilCompressorRelation has an identity Id, but its seeded rows still carry explicit
            // Ids so that later migrations can find and update the same rows by key.
            modelBuilder.Entity("Domain.Models.BriroLixEntities.OilCompressorRelation", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<string>("Module")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<string>("OilApplication")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    // Required foreign key to Oil, with the same nvarchar(50) type as Oil.Id.
                    b.Property<string>("OilId")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    // Plain required text with no relationship to the Refrigerant entity, so any
                    // code up to 50 characters is accepted.
                    b.Property<string>("Refrigerant")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<string>("Series")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.HasKey("Id");

                    // Index on the foreign key, the model-side twin of
                    // IX_OilCompressorRelations_OilId.
                    b.HasIndex("OilId");

                    b.ToTable("OilCompressorRelations", (string)null);

                    // 125 seed rows with contiguous Ids 1 to 125. A row added later with Id 126 in
                    // HasData would turn into an InsertData in the next migration.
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

            // Product: identity Id, an optional CapacityRegulation link, and the collections
            // EconomizerData and ProductRefrigerants declared at the end of the model.
            modelBuilder.Entity("Domain.Models.BriroLixEntities.Product", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    // Identity key. Products rows get their Ids from SQL Server, and dependents
                    // such as EconomizerData and ProductRefrigerants store them.
                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    // int? makes the capacity regulation optional. The relationship declared later
                    // has no OnDelete, so EF applies its default for optional links.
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

                    // MaxFrequency and MinFrequency are both optional doubles, matching nullable
                    // float columns, so a product may leave its frequency range unset.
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

                    // Required and limited to 50 characters. Together with the unique index below,
                    // each product name can occur only once.
                    b.Property<string>("ProductName")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<string>("Series")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<string>("SeriesCode")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    // SupportCapacityCalc and UpdatedByDbGUI follow the same store-default pattern
                    // as IsDeleted: false is left to the database default and true is sent.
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

                    // IsUnique here corresponds to unique: true on IX_Products_ProductName in Up.
                    b.HasIndex("ProductName")
                        .IsUnique();

                    b.ToTable("Products", (string)null);
                });

            // CS lambda FI coefficients: twenty doubles with an identity Id. Properties are listed
            // in ordinal name order, the same order as the table columns.
            modelBuilder.Entity("Domain.Models.BriroLixEntities.ProductCoefficients.CSLambdaFICoefficient", b =>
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

                    b.ToTable("CSLambdaFICoefficients", (string)null);
                });

            // CS power FI coefficients with the same shape as the CS lambda entity, kept as a
            // separate type and table.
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

            // Explicit join entity between Coefficients and MechanicalCRCoefficient. It has no
            // navigations; the relationships declared later point at both principals without
            // naming any.
            modelBuilder.Entity("Domain.Models.BriroLixEntities.ProductCoefficients.CoefficientsMechanicalCRCoefficient", b =>
                {
                    b.Property<int>("CoefficientsId")
                        .HasColumnType("int");

                    b.Property<int>("MechanicalCRCoefficientId")
                        .HasColumnType("int");

                    // Part of the key and of the foreign key to
                    // MechanicalCRCoefficient.Refrigerant, so it shares that column's nvarchar(50)
                    // type and maximum length.
                    b.Property<string>("MechanicalCRCoefficientRefrigerant")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<int>("MechanicalCRCoefficientCapacityRegulation")
                        .HasColumnType("int");

                    // Four-part key, led by CoefficientsId. This is why only the three mechanical
                    // columns get an extra index.
                    b.HasKey("CoefficientsId", "MechanicalCRCoefficientId", "MechanicalCRCoefficientRefrigerant", "MechanicalCRCoefficientCapacityRegulation");

                    // Index for the three-column foreign key to the mechanical row.
                    b.HasIndex("MechanicalCRCoefficientId", "MechanicalCRCoefficientRefrigerant", "MechanicalCRCoefficientCapacityRegulation");

                    b.ToTable("CoefficientsMechanicalCRCoefficient", (string)null);
                });

            // Join entity for OilVolumeFlowCoefficient. Its two flow columns together reference
            // one (Id, CapacityRegulation) pair.
            modelBuilder.Entity("Domain.Models.BriroLixEntities.ProductCoefficients.CoefficientsOilVolumeFlowCoefficient", b =>
                {
                    b.Property<int>("CoefficientsId")
                        .HasColumnType("int");

                    b.Property<int>("OilVolumeFlowCoefficientId")
                        .HasColumnType("int");

                    b.Property<int>("OilVolumeFlowCoefficientCapacityRegulation")
                        .HasColumnType("int");

                    // Three-part key with CoefficientsId first, matching
                    // PK_CoefficientsOilVolumeFlowCoefficient.
                    b.HasKey("CoefficientsId", "OilVolumeFlowCoefficientId", "OilVolumeFlowCoefficientCapacityRegulation");

                    b.HasIndex("OilVolumeFlowCoefficientId", "OilVolumeFlowCoefficientCapacityRegulation");

                    b.ToTable("CoefficientsOilVolumeFlowCoefficient", (string)null);
                });

            // Join entity for PowerCRCoefficient with the same layout as the oil-flow join entity.
            modelBuilder.Entity("Domain.Models.BriroLixEntities.ProductCoefficients.CoefficientsPowerCRCoefficient", b =>
                {
                    b.Property<int>("CoefficientsId")
                        .HasColumnType("int");

                    b.Property<int>("PowerCRCoefficientId")
                        .HasColumnType("int");

                    b.Property<int>("PowerCRCoefficientCapacityRegulation")
                        .HasColumnType("int");

                    // Three-part key matching PK_CoefficientsPowerCRCoefficient. The same set can
                    // link to several PowerCR pairs, each once.
                    b.HasKey("CoefficientsId", "PowerCRCoefficientId", "PowerCRCoefficientCapacityRegulation");

                    b.HasIndex("PowerCRCoefficientId", "PowerCRCoefficientCapacityRegulation");

                    b.ToTable("CoefficientsPowerCRCoefficient", (string)null);
                });

            // Four-coefficient entity mapped to the singular table name LambdaCRFactorCoefficient.
            // It is an optional principal of Coefficients.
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

            // Lambda coefficients: nine doubles plus FunctionID, a plain required int with no
            // relationship.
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

                    b.Property<int>("FunctionID")
                        .HasColumnType("int");

                    b.HasKey("Id");

                    b.ToTable("LambdaCoefficients", (string)null);
                });

            // LiEco coefficients: seven doubles and an identity key.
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

            // Oil cooler coefficients: C0, C1, R0 and R1 with an identity key.
            modelBuilder.Entity("Domain.Models.BriroLixEntities.ProductCoefficients.OilCoolerCoefficient", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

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

            // OilVolumeFlowCoefficient has no ValueGeneratedOnAdd on Id, and its key is composite,
            // so EF generates no key values. Both parts must be set before saving.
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

                    // Composite key (Id, CapacityRegulation). The join entity's foreign key lists
                    // its columns in this same order.
                    b.HasKey("Id", "CapacityRegulation");

                    b.ToTable("OilVolumeFlowCoefficients", (string)null);
                });

            // PowerCRCoefficient uses the same caller-supplied two-part key as the oil-flow entity
            // and holds four doubles.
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

                    // Composite key that CoefficientsPowerCRCoefficient references by
                    // (PowerCRCoefficientId, PowerCRCoefficientCapacityRegulation).
                    b.HasKey("Id", "CapacityRegulation");

                    b.ToTable("PowerCRCoefficients", (string)null);
                });

            // Twenty-coefficient entity mapped to the singular table PowerCRFactorCoefficient.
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

            // Specific power coefficients: sixteen doubles. This is a required principal of
            // Coefficients.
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

            // Superheat coefficients: sixteen doubles. This is an optional principal of
            // Coefficients.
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

            // Transcritical mass-flow coefficients: ten doubles in ordinal order, so C10 follows
            // C1.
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

            // Transcritical power coefficients, a ten-double layout separate from the mass-flow
            // entity.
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

            // ProductRefrigerant ties a product, a refrigerant code and an operating mode to one
            // coefficient set. Its three required relationships are declared later, and LimitsData
            // rows hang off it.
            modelBuilder.Entity("Domain.Models.BriroLixEntities.ProductRefrigerant", b =>
                {
                    b.Property<int>("ProductId")
                        .HasColumnType("int");

                    b.Property<string>("RefrigerantCode")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    // Key column without HasMaxLength. The nvarchar(450) type keeps it indexable,
                    // and being part of the key makes it non-null.
                    b.Property<string>("OperatingMode")
                        .HasColumnType("nvarchar(450)");

                    b.Property<int>("CoefficientsId")
                        .HasColumnType("int");

                    // IsVisible has no default and no value generation, so EF writes the
                    // property's value on every insert, false unless set.
                    b.Property<bool>("IsVisible")
                        .HasColumnType("bit");

                    // Three-part key. LimitsData's foreign key repeats ProductId, RefrigerantCode
                    // and OperatingMode in this order.
                    b.HasKey("ProductId", "RefrigerantCode", "OperatingMode");

                    b.HasIndex("CoefficientsId");

                    // Index for the Refrigerant foreign key. ProductId needs none because it leads
                    // the key.
                    b.HasIndex("RefrigerantCode");

                    b.ToTable("ProductRefrigerants", (string)null);
                });

            // Refrigerant: text key Code and a flag with database default false. No seed data, so
            // rows come from elsewhere.
            modelBuilder.Entity("Domain.Models.BriroLixEntities.Refrigerant", b =>
                {
                    b.Property<string>("Code")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    // Same store-default pattern as the IsDeleted flags: false is left to the
                    // database and true is written.
                    b.Property<bool>("HasSuperheatFactor")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bit")
                        .HasDefaultValue(false);

                    b.HasKey("Code");

                    b.ToTable("Refrigerants", (string)null);
                });

            modelBuilder.Entity("Domain.Models.BriroLixEntities.SecondPositionHintsForProduct", b =>
                {
                    // ProductId is the whole key here and holds the product's Id, so it is not
                    // generated. No foreign key to Products is declared for this table.
                    b.Property<int>("ProductId")
                        .HasColumnType("int");

                    // Optional int, so a product's row here may carry no hint.
                    b.Property<int?>("DesignCurrentHint")
                        .HasColumnType("int");

                    b.HasKey("ProductId");

                    b.ToTable("SecondPositionHintsForProducts", (string)null);
                });

            // AsyncMotorWithInverterData is shared-namespace data keyed by an identity property
            // named Id.
            modelBuilder.Entity("Domain.Models.SharedEntities.AsyncMotorWithInverterData", b =>
                {
                    // HasColumnName maps Id to DataSetID. Code uses Id while SQL and foreign keys
                    // use DataSetID.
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

            // Current coefficients: five doubles. This is a required, cascading principal of
            // Coefficients.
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

            // LambdaFICoefficient, another entity whose Id property is stored in a DataSetID
            // column.
            modelBuilder.Entity("Domain.Models.SharedEntities.LambdaFICoefficient", b =>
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

                    b.HasKey("Id");

                    b.ToTable("LambdaFICoefficients", (string)null);
                });

            // MechanicalCRCoefficient has no generated key. Id, Refrigerant and CapacityRegulation
            // are all set by the caller.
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

                    // Three-part key in the order (Id, Refrigerant, CapacityRegulation), the order
                    // the join entity's foreign key follows.
                    b.HasKey("Id", "Refrigerant", "CapacityRegulation");

                    b.ToTable("MechanicalCRCoefficients", (string)null);
                });

            // PowerFICoefficient: eight doubles and an Id mapped to DataSetID.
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

            // PowerOilPumpCoefficient: two doubles and an Id mapped to DataSetID.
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

            // CSV economizer type within the EconomizerData hierarchy. Its five doubles are
            // non-nullable in the class, but their columns are nullable because standard
            // economizer rows share the table and leave them NULL.
            modelBuilder.Entity("Domain.Models.BriroLixEntities.CSVEconomizerData", b =>
                {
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

                    // CSV rows are stored with discriminator "CSVEconomizerData", and EF uses that
                    // value to build the right type when reading.
                    b.HasDiscriminator().HasValue("CSVEconomizerData");
                });

            // Standard economizer type in the same table.
            modelBuilder.Entity("Domain.Models.BriroLixEntities.StandardEconomizerData", b =>
                {
                    b.HasBaseType("Domain.Models.BriroLixEntities.EconomizerData");

                    // Non-nullable int in the class but a nullable column, because CSV and base
                    // rows store NULL here.
                    b.Property<int>("CR")
                        .HasColumnType("int");

                    b.Property<double>("InternalVolumetricRatio")
                        .HasColumnType("float");

                    // MaxVolumetricRatio and MinVolumetricRatio are double? and so may be unset
                    // even on standard rows.
                    b.Property<double?>("MaxVolumetricRatio")
                        .HasColumnType("float");

                    b.Property<double?>("MinVolumetricRatio")
                        .HasColumnType("float");

                    b.Property<double>("PowerConsumptionCoefficient")
                        .HasColumnType("float");

                    // Standard rows are stored with discriminator "StandardEconomizerData".
                    b.HasDiscriminator().HasValue("StandardEconomizerData");
                });

            // Relationships are declared from here on. WithMany() without a name means
            // CRProductInformation exposes no collection of its capacity regulations.
            modelBuilder.Entity("Domain.Models.BriroLixEntities.CapacityRegulation", b =>
                {
                    // Required and cascading, matching the foreign key created with
                    // CapacityRegulations. EF also deletes tracked dependents when it deletes the
                    // principal.
                    b.HasOne("Domain.Models.BriroLixEntities.CRProductInformation", "CRProductInformation")
                        .WithMany()
                        .HasForeignKey("CRProductInformationId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // Registers the reference navigation. With lazy-loading proxies it loads the
                    // first time it is read.
                    b.Navigation("CRProductInformation");
                });

            // All sixteen links from Coefficients to its coefficient tables. Each uses WithMany()
            // with no inverse collection, so one coefficient row may be shared by many sets.
            modelBuilder.Entity("Domain.Models.BriroLixEntities.Coefficients", b =>
                {
                    // No OnDelete on an optional relationship means EF's default, ClientSetNull.
                    // When the principal is deleted, EF nulls the foreign key of tracked sets,
                    // while the database itself takes no action.
                    b.HasOne("Domain.Models.SharedEntities.AsyncMotorWithInverterData", "AsyncMotorWithInverter")
                        .WithMany()
                        .HasForeignKey("AsyncMotorWithInverterId");

                    b.HasOne("Domain.Models.BriroLixEntities.ProductCoefficients.CSLambdaFICoefficient", "CSLambdaFICoefficient")
                        .WithMany()
                        .HasForeignKey("CSLambdaFICoefficientId");

                    b.HasOne("Domain.Models.BriroLixEntities.ProductCoefficients.CSPowerFICoefficient", "CSPowerFICoefficient")
                        .WithMany()
                        .HasForeignKey("CSPowerFICoefficientId");

                    // Required with Cascade, matching the ON DELETE CASCADE foreign key for
                    // CurrentCoefficientId.
                    b.HasOne("Domain.Models.SharedEntities.CurrentCoefficient", "CurrentCoefficient")
                        .WithMany()
                        .HasForeignKey("CurrentCoefficientId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("Domain.Models.BriroLixEntities.ProductCoefficients.LambdaCRFactorCoefficient", "LambdaCRFactorCoefficient")
                        .WithMany()
                        .HasForeignKey("LambdaCRFactorCoefficientId");

                    // Required, cascading link to LambdaCoefficient.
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

                    // Required, cascading link to SpecificPowerCoefficient, the last of the three
                    // required links.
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

                    // Registers each reference navigation so that lazy-loading proxies can load it
                    // on access. Without these entries the foreign keys would still exist, but no
                    // navigation property would be mapped.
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

            // The dependent side has no reference navigation (null), and Product exposes the
            // collection "EconomizerData". Deleting a product cascades to these rows.
            modelBuilder.Entity("Domain.Models.BriroLixEntities.EconomizerData", b =>
                {
                    b.HasOne("Domain.Models.BriroLixEntities.Product", null)
                        .WithMany("EconomizerData")
                        .HasForeignKey("ProductId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            // Three-column foreign key into ProductRefrigerant's key, required and cascading. The
            // collection navigation on ProductRefrigerant is named "LimitsData".
            modelBuilder.Entity("Domain.Models.BriroLixEntities.LimitsData", b =>
                {
                    b.HasOne("Domain.Models.BriroLixEntities.ProductRefrigerant", null)
                        .WithMany("LimitsData")
                        .HasForeignKey("ProductId", "RefrigerantCode", "OperatingMode")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            // LimitsRegions belong to one LimitsData row through the "LimitsRegions" collection,
            // with cascade on delete.
            modelBuilder.Entity("Domain.Models.BriroLixEntities.LimitsRegions", b =>
                {
                    b.HasOne("Domain.Models.BriroLixEntities.LimitsData", null)
                        .WithMany("LimitsRegions")
                        .HasForeignKey("LimitsDataId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            // Required, cascading link from a relation to its Oil, which is exposed as the Oil
            // navigation.
            modelBuilder.Entity("Domain.Models.BriroLixEntities.OilCompressorRelation", b =>
                {
                    b.HasOne("Domain.Models.BriroLixEntities.Oil", "Oil")
                        .WithMany()
                        .HasForeignKey("OilId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Oil");
                });

            // Optional link from Product to CapacityRegulation with ClientSetNull, mirroring the
            // no-action foreign key created with Products.
            modelBuilder.Entity("Domain.Models.BriroLixEntities.Product", b =>
                {
                    b.HasOne("Domain.Models.BriroLixEntities.CapacityRegulation", "CapacityRegulation")
                        .WithMany()
                        .HasForeignKey("CapacityRegulationId");

                    b.Navigation("CapacityRegulation");
                });

            // Both relationships of the mechanical join entity use null navigations and WithMany()
            // on each side, so the join rows are reached only through their key values.
            modelBuilder.Entity("Domain.Models.BriroLixEntities.ProductCoefficients.CoefficientsMechanicalCRCoefficient", b =>
                {
                    b.HasOne("Domain.Models.BriroLixEntities.Coefficients", null)
                        .WithMany()
                        .HasForeignKey("CoefficientsId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // The foreign key lists the three columns in the same order as
                    // MechanicalCRCoefficient's key. A different order would not match the
                    // principal key.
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

                    // Two-column foreign key in key order (Id, CapacityRegulation), cascading from
                    // OilVolumeFlowCoefficient.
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

                    // Two-column foreign key to PowerCRCoefficient, also cascading.
                    b.HasOne("Domain.Models.BriroLixEntities.ProductCoefficients.PowerCRCoefficient", null)
                        .WithMany()
                        .HasForeignKey("PowerCRCoefficientId", "PowerCRCoefficientCapacityRegulation")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            // Three required, cascading relationships. A ProductRefrigerant is removed when its
            // coefficient set, its product or its refrigerant is deleted.
            modelBuilder.Entity("Domain.Models.BriroLixEntities.ProductRefrigerant", b =>
                {
                    b.HasOne("Domain.Models.BriroLixEntities.Coefficients", "Coefficients")
                        .WithMany()
                        .HasForeignKey("CoefficientsId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // Product exposes this relationship as its "ProductRefrigerants" collection.
                    b.HasOne("Domain.Models.BriroLixEntities.Product", "Product")
                        .WithMany("ProductRefrigerants")
                        .HasForeignKey("ProductId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // No inverse collection on Refrigerant, so refrigerant rows do not list their
                    // products.
                    b.HasOne("Domain.Models.BriroLixEntities.Refrigerant", "Refrigerant")
                        .WithMany()
                        .HasForeignKey("RefrigerantCode")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Coefficients");

                    b.Navigation("Product");

                    b.Navigation("Refrigerant");
                });

            // Registers LimitsData's "LimitsRegions" collection, whose relationship was declared
            // above.
            modelBuilder.Entity("Domain.Models.BriroLixEntities.LimitsData", b =>
                {
                    b.Navigation("LimitsRegions");
                });

            // Registers Product's two collections, EconomizerData and ProductRefrigerants.
            // Lazy-loading proxies fill each one on first access.
            modelBuilder.Entity("Domain.Models.BriroLixEntities.Product", b =>
                {
                    b.Navigation("EconomizerData");

                    b.Navigation("ProductRefrigerants");
                });

            // Registers ProductRefrigerant's "LimitsData" collection, the top of the limits chain.
            modelBuilder.Entity("Domain.Models.BriroLixEntities.ProductRefrigerant", b =>
                {
                    b.Navigation("LimitsData");
                });
#pragma warning restore 612, 618
        }
    }
}
