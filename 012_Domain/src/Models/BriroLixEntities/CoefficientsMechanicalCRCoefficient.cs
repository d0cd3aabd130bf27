/*
 * Joins a coefficients record, by its id, to a mechanical CR coefficient id, its capacity
 * regulation value and an optional refrigerant.
 */
namespace Domain.Models.BriroLixEntities
{
    public class CoefficientsMechanicalCRCoefficient
    {
        public int CoefficientsId { get; set; }

        public int MechanicalCRCoefficientId { get; set; }
        public int MechanicalCRCoefficientCapacityRegulation { get; set; }
        public string? MechanicalCRCoefficientRefrigerant { get; set; }
    }
}
