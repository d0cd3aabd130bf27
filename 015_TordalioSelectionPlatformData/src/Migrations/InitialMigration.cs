using Tordalio.Selection.Platform.Data.DbContexts;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace Tordalio.Selection.Platform.Data.Migrations
{
    public partial class InitialMigration : Migration
    {
        /// <summary>
        /// Rolls the first schema version back by dropping every table it created. The order is
        /// dependent-first: a table that holds foreign keys into another is dropped before the
        /// table it points to, or SQL Server rejects the drop while the reference exists.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Link tables between coefficient sets and their specific coefficient rows go first,
            // since they reference both sides.
            migrationBuilder.DropTable(
                name: "CoefficientsMechanicalCRCoefficient");

            migrationBuilder.DropTable(
                name: "CoefficientsOilVolumeFlowCoefficient");

            migrationBuilder.DropTable(
                name: "CoefficientsPowerCRCoefficient");

            migrationBuilder.DropTable(
                name: "EconomizerData");

            migrationBuilder.DropTable(
                name: "FirstPositionHintsForProducts");

            migrationBuilder.DropTable(
                name: "LimitsRegions");

            migrationBuilder.DropTable(
                name: "OilCompressorRelations");

            migrationBuilder.DropTable(
                name: "SecondPositionHintsForProducts");

            // The specific coefficient tables can only go once the link tables above no longer
            // reference them.
            migrationBuilder.DropTable(
                name: "MechanicalCRCoefficients");

            migrationBuilder.DropTable(
                name: "OilVolumeFlowCoefficients");

            migrationBuilder.DropTable(
                name: "PowerCRCoefficients");

            migrationBuilder.DropTable(
                name: "LimitsData");

            // Oils follows OilCompressorRelations, which references it.
            migrationBuilder.DropTable(
                name: "Oils");

            migrationBuilder.DropTable(
                name: "ProductRefrigerants");

            // Coefficients, Products and Refrigerants are parents of the tables above, so they are
            // dropped only after all of their dependents.
            migrationBuilder.DropTable(
                name: "Coefficients");

            migrationBuilder.DropTable(
                name: "Products");

            migrationBuilder.DropTable(
                name: "Refrigerants");

            // The remaining tables are dropped only after every table above, all of which are
            // dropped earlier in this method.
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

            // CapacityRegulations and CRProductInformation are dropped last, after every other
            // table in this method.
            migrationBuilder.DropTable(
                name: "CapacityRegulations");

            migrationBuilder.DropTable(
                name: "CRProductInformation");
        }
    }
}
