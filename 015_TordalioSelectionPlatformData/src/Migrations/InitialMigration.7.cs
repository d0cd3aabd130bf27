#nullable disable

using Tordalio.Selection.Platform.Data.DbContexts;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Tordalio.Selection.Platform.Data.Migrations
{
    [DbContext(typeof(DbCtx))]
    [Migration("20260708085500_InitialMigration")]
    public partial class InitialMigration : Migration
    {
        /// <summary>
        /// Creates only the two link tables; the Coefficients, OilVolumeFlowCoefficients and
        /// PowerCRCoefficients tables must already exist, since both link tables point foreign keys
        /// at them.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "CoefficientsOilVolumeFlowCoefficient",
                columns: table => new
                {
                    CoefficientsId = table.Column<int>(type: "int", nullable: false),
                    OilVolumeFlowCoefficientId = table.Column<int>(type: "int", nullable: false),
                    OilVolumeFlowCoefficientCapacityRegulation = table.Column<decimal>(type: "decimal(13,3)", nullable: false)
                },
                constraints: table =>
                {
                    // The regulation value is part of the key, so one coefficient set may link the
                    // same Id once per regulation step, but not twice at the same step.
                    table.PrimaryKey("PK_CoefficientsOilVolumeFlowCoefficient", x => new { x.CoefficientsId, x.OilVolumeFlowCoefficientId, x.OilVolumeFlowCoefficientCapacityRegulation });
                    // Both foreign keys cascade, so deleting a coefficient set or a linked
                    // coefficient row removes its link rows.
                    table.ForeignKey(
                        name: "FK_CoefficientsOilVolumeFlowCoefficient_Coefficients_CoefficientsId",
                        column: x => x.CoefficientsId,
                        principalTable: "Coefficients",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // The target key is composite (Id, CapacityRegulation), so both columns are
                    // needed; Id alone cannot identify a principal row. The name ends in "~"
                    // because it is cut short to fit the identifier length limit.
                    table.ForeignKey(
                        name: "FK_CoefficientsOilVolumeFlowCoefficient_OilVolumeFlowCoefficients_OilVolumeFlowCoefficientId_OilVolumeFlowCoefficientCapacityRe~",
                        columns: x => new { x.OilVolumeFlowCoefficientId, x.OilVolumeFlowCoefficientCapacityRegulation },
                        principalTable: "OilVolumeFlowCoefficients",
                        principalColumns: new[] { "Id", "CapacityRegulation" },
                        onDelete: ReferentialAction.Cascade);
                });

            // Same layout as the oil table, but the regulation column is decimal(7,3), so it must
            // match the precision of PowerCRCoefficients.CapacityRegulation rather than the
            // decimal(13,3) used above.
            migrationBuilder.CreateTable(
                name: "CoefficientsPowerCRCoefficient",
                columns: table => new
                {
                    CoefficientsId = table.Column<int>(type: "int", nullable: false),
                    PowerCRCoefficientId = table.Column<int>(type: "int", nullable: false),
                    PowerCRCoefficientCapacityRegulation = table.Column<decimal>(type: "decimal(7,3)", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_CoefficientsPowerCRCoefficient", x => new { x.CoefficientsId, x.PowerCRCoefficientId, x.PowerCRCoefficientCapacityRegulation });
                    table.ForeignKey(
                        name: "FK_CoefficientsPowerCRCoefficient_Coefficients_CoefficientsId",
                        column: x => x.CoefficientsId,
                        principalTable: "Coefficients",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_CoefficientsPowerCRCoefficient_PowerCRCoefficients_PowerCRCoefficientId_PowerCRCoefficientCapacityRegulation",
                        columns: x => new { x.PowerCRCoefficientId, x.PowerCRCoefficientCapacityRegulation },
                        principalTable: "PowerCRCoefficients",
                        principalColumns: new[] { "Id", "CapacityRegulation" },
                        onDelete: ReferentialAction.Cascade);
                });
        }
    }
}
