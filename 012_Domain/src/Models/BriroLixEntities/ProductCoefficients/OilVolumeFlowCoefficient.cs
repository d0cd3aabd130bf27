/*
 * Holds oil volume flow coefficients, with external cooling variants, and builds a query predicate
 * matching stored rows to a given instance.
 */
using System;
using System.Linq.Expressions;

namespace Domain.Models.BriroLixEntities.ProductCoefficients
{
    public class OilVolumeFlowCoefficient
    {
        public int Id { get; set; }
        public int CapacityRegulation { get; init; }
        public double F { get; init; }
        public double B { get; init; }
        public double FExternalCooling { get; init; }
        public double BExternalCooling { get; init; }

        public static Expression<Func<OilVolumeFlowCoefficient, bool>> MatchesExpression(OilVolumeFlowCoefficient target)
        {
            // Only F and B are compared, by exact equality; other properties are ignored.
            return dbInstance => dbInstance.F.Equals(target.F)
                              && dbInstance.B.Equals(target.B);
        }
    }
}
