using Tordalio.Selection.Platform.Data.DbContexts;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace Tordalio.Selection.Platform.Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(DbCtx))]
    [Migration("20260708085500_InitialMigration")]
    public partial class InitialMigration : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "FirstPositionHintsForProducts",
                columns: table => new
                {
                    ProductId = table.Column<int>(type: "int", nullable: false),
                    RefrigerantCode = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // Composite key: a product holds at most one hint per refrigerant code, and a
                    // second row for the same pair is rejected.
                    table.PrimaryKey("PK_FirstPositionHintsForProducts", x => new { x.ProductId, x.RefrigerantCode });
                });

            migrationBuilder.CreateTable(
                name: "MechanicalCRCoefficients",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false),
                    Refrigerant = table.Column<int>(type: "int", nullable: false),
                    CapacityRegulation = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // The key spans all three columns, so one Id may appear once for each
                    // refrigerant and capacity regulation pair; inserting a duplicate of all three
                    // values fails.
                    table.PrimaryKey("PK_MechanicalCRCoefficients", x => new { x.Id, x.Refrigerant, x.CapacityRegulation });
                });
        }

        /// <summary>
        /// Drops both tables, so any rows they hold are lost; neither table has a foreign key, so
        /// the drop order does not matter.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "FirstPositionHintsForProducts");

            migrationBuilder.DropTable(
                name: "MechanicalCRCoefficients");
        }

        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            // Records the tooling version that generated this snapshot; it does not affect the
            // schema.
            modelBuilder
                .HasAnnotation("ProductVersion", "8.0.26");

            modelBuilder.Entity("Tordalio.Selection.Platform.Domain.DbEntities.CondensingCurve.FirstPositionHintsForProduct", b =>
                {
                    b.Property<int>("ProductId")
                        .HasColumnType("int");

                    b.Property<int>("RefrigerantCode")
                        .HasColumnType("int");

                    // This snapshot must match the keys created in Up; if they differ, the next
                    // generated migration will try to alter the keys.
                    b.HasKey("ProductId", "RefrigerantCode");

                    b.ToTable("FirstPositionHintsForProducts");
                });

            modelBuilder.Entity("Tordalio.Selection.Platform.Domain.DbEntities.MechanicalRefCompressor.MechanicalCRCoefficient", b =>
                {
                    b.Property<int>("Id")
                        .HasColumnType("int");

                    b.Property<int>("CapacityRegulation")
                        .HasColumnType("int");

                    b.Property<int>("Refrigerant")
                        .HasColumnType("int");

                    // Key order here matches Up, Id then Refrigerant then CapacityRegulation, even
                    // though the properties are listed alphabetically above.
                    b.HasKey("Id", "Refrigerant", "CapacityRegulation");

                    b.ToTable("MechanicalCRCoefficients");
                });
#pragma warning restore 612, 618
        }
    }
}
