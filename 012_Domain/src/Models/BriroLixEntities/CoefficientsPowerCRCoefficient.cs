    /*
     * Joins a coefficients record, by its id, to a power CR coefficient id and its capacity
     * regulation value.
     */
    namespace Domain.Models.BriroLixEntities
    {
        public class CoefficientsPowerCRCoefficient
        {
            public int CoefficientsId { get; set; }

            public int PowerCRCoefficientId { get; set; }
            public int PowerCRCoefficientCapacityRegulation { get; set; }
        }
    }
