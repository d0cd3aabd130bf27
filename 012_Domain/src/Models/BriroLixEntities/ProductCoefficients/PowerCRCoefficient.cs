/*
 * Stores four power CR coefficients with a capacity regulation value, and builds a query predicate
 * that finds rows with identical coefficients.
 */
using System;
using System.Linq.Expressions;

namespace Domain.Models.BriroLixEntities.ProductCoefficients
{
    public class PowerCRCoefficient
    {
        public int Id { get; set; }
        /// <summary>
        /// New instances get 100, and the matcher below ignores this value.
        /// </summary>
        public int CapacityRegulation { get; set; } = 100;
        public double C1 { get; set; }
        public double C2 { get; set; }
        public double C3 { get; set; }
        public double C4 { get; set; }
        public static Expression<Func<PowerCRCoefficient, bool>> MatchesExpression(PowerCRCoefficient target) =>
            (lc) => lc.C1 == target.C1 &&
                    lc.C2 == target.C2 &&
                    lc.C3 == target.C3 &&
                    lc.C4 == target.C4;
    }
}
