using System;
using Tordalio.Selection.Platform.Data.DbContexts;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Tordalio.Selection.Platform.Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(DbCtx))]
    [Migration("20260708085500_InitialMigration")]
    public class InitialMigration : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Narrowing from decimal(5,1) to decimal(3,1) caps ValueMax at 99.9 with one decimal
            // place. SQL Server rejects the conversion if any stored value is 100.0 or above, so
            // such rows have to be brought into range before this step can apply.
            migrationBuilder.AlterColumn<decimal>(
                name: "ValueMax",
                table: "LimitsData",
                type: "decimal(3,1)",
                precision: 3,
                scale: 1,
                nullable: true,
                oldClrType: typeof(decimal),
                oldType: "decimal(5,1)",
                oldPrecision: 5,
                oldScale: 1,
                oldNullable: true);

            migrationBuilder.CreateIndex(
                name: "IX_ProductRefrigerants_ProductId",
                table: "ProductRefrigerants",
                column: "ProductId");

            migrationBuilder.CreateIndex(
                name: "IX_ProductRefrigerants_RefrigerantCode",
                table: "ProductRefrigerants",
                column: "RefrigerantCode");

            // A unique index allows at most one limits row for each product, refrigerant and
            // operating mode. Any existing duplicates of that triple make index creation fail.
            migrationBuilder.CreateIndex(
                name: "IX_LimitsData_ProductId_RefrigerantCode_OperatingMode",
                table: "LimitsData",
                columns: new[] { "ProductId", "RefrigerantCode", "OperatingMode" },
                unique: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // This table has to exist before LimitsData, because LimitsData's foreign key points
            // at this table's composite primary key.
            migrationBuilder.CreateTable(
                name: "ProductRefrigerants",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    CoefficientsId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    OperatingMode = table.Column<string>(type: "nvarchar(11)", maxLength: 11, nullable: false),
                    ProductId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    RefrigerantCode = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: false)
                },
                constraints: table =>
                {
                    // The key is the triple of product, refrigerant and mode, not Id. So a product
                    // can pair with the same refrigerant once per operating mode, and LimitsData
                    // can reference the pairing by that triple.
                    table.PrimaryKey("PK_ProductRefrigerants", x => new { x.ProductId, x.RefrigerantCode, x.OperatingMode });
                    // With Restrict, a coefficient set, product or refrigerant cannot be deleted
                    // while a pairing still refers to it. Those rows must be removed first.
                    table.ForeignKey(
                        name: "FK_ProductRefrigerants_Coefficients_CoefficientsId",
                        column: x => x.CoefficientsId,
                        principalTable: "Coefficients",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_ProductRefrigerants_Products_ProductId",
                        column: x => x.ProductId,
                        principalTable: "Products",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_ProductRefrigerants_Refrigerants_RefrigerantCode",
                        column: x => x.RefrigerantCode,
                        principalTable: "Refrigerants",
                        principalColumn: "Code",
                        onDelete: ReferentialAction.Restrict);
                });

            migrationBuilder.CreateTable(
                name: "LimitsData",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    OperatingMode = table.Column<string>(type: "nvarchar(11)", maxLength: 11, nullable: false),
                    ProductId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    RefrigerantCode = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_LimitsData", x => x.Id);
                    // The column order in this key must match the principal key order: ProductId,
                    // RefrigerantCode, OperatingMode. Restrict blocks deleting a pairing that
                    // still has limits rows.
                    table.ForeignKey(
                        name: "FK_LimitsData_ProductRefrigerants_ProductId_RefrigerantCode_OperatingMode",
                        columns: x => new { x.ProductId, x.RefrigerantCode, x.OperatingMode },
                        principalTable: "ProductRefrigerants",
                        principalColumns: new[] { "ProductId", "RefrigerantCode", "OperatingMode" },
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
