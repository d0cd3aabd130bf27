using Tordalio.Selection.Platform.Data.DbContexts;
using Domain.Entities;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Tordalio.Selection.Platform.Data.Migrations
{
    /// <inheritdoc />
    public partial class InitialMigration : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Link table for the many-to-many between coefficient sets and mechanical
            // capacity-control coefficients.
            migrationBuilder.CreateTable(
                name: "CoefficientsMechanicalCRCoefficient",
                columns: table => new
                {
                    CoefficientsId = table.Column<int>(type: "int", nullable: false),
                    MechanicalCRCoefficientId = table.Column<int>(type: "int", nullable: false),
                    MechanicalCRCoefficientRefrigerant = table.Column<string>(type: "nvarchar(450)", nullable: false),
                    MechanicalCRCoefficientCapacityRegulation = table.Column<string>(type: "nvarchar(450)", nullable: false)
                },
                constraints: table =>
                {
                    // Composite key over all four columns, so a coefficient set can link to a
                    // given mechanical coefficient row at most once; inserting a duplicate pairing
                    // fails.
                    table.PrimaryKey("PK_CoefficientsMechanicalCRCoefficient", x => new { x.CoefficientsId, x.MechanicalCRCoefficientId, x.MechanicalCRCoefficientRefrigerant, x.MechanicalCRCoefficientCapacityRegulation });
                    // Cascade on both sides means deleting either a coefficient set or a
                    // mechanical coefficient row removes its link rows, never the other side.
                    table.ForeignKey(
                        name: "FK_CoefficientsMechanicalCRCoefficient_Coefficients_CoefficientsId",
                        column: x => x.CoefficientsId,
                        principalTable: "Coefficients",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // The three-column foreign key must match the principal's composite key order
                    // (Id, Refrigerant, CapacityRegulation); the nvarchar(450) lengths keep the
                    // string key columns indexable.
                    table.ForeignKey(
                        name: "FK_CoefficientsMechanicalCRCoefficient_MechanicalCRCoefficients_MechanicalCRCoefficientId_MechanicalCRCoefficientRefrigerant_Me~",
                        columns: x => new { x.MechanicalCRCoefficientId, x.MechanicalCRCoefficientRefrigerant, x.MechanicalCRCoefficientCapacityRegulation },
                        principalTable: "MechanicalCRCoefficients",
                        principalColumns: new[] { "Id", "Refrigerant", "CapacityRegulation" },
                        onDelete: ReferentialAction.Cascade);
                });
        }
    }
}
