/*
 * Joins a coefficients record, by its id, to an oil volume flow coefficient id and its capacity
 * regulation.
 */
namespace Domain.Models.BriroLixEntities
{
    public class CoefficientsOilVolumeFlowCoefficient
    {
        public int CoefficientsId { get; set; }

        public int OilVolumeFlowCoefficientId { get; set; }
        public int OilVolumeFlowCoefficientCapacityRegulation { get; set; }
    }
}
