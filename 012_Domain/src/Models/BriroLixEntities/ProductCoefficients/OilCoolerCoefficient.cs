/*
 * Stores oil cooler coefficients per refrigerant as init-only values, and builds a query predicate
 * that matches rows with the same refrigerant and coefficients.
 */
using System;
using System.Linq.Expressions;

namespace Domain.Models.BriroLixEntities.ProductCoefficients
{
    public class OilCoolerCoefficient
    {
        public int Id { get; init; }
        public string Refrigerant { get; init; }
        public double C0 { get; init; }
        public double C1 { get; init; }
        public double R0 { get; init; }
        public double R1 { get; init; }
        

        /// <summary>
        /// Unlike the other matchers shown, Refrigerant is part of the match; Id is ignored, and
        /// because every property is init-only, target cannot change after the predicate is built.
        /// </summary>
        public static Expression<Func<OilCoolerCoefficient, bool>> MatchesExpression(OilCoolerCoefficient target) =>
            (lc) => lc.Refrigerant == target.Refrigerant &&
                    lc.C0 == target.C0 &&
                    lc.C1 == target.C1 &&
                    lc.R0 == target.R0 &&
                    lc.R1 == target.R1;
    }
}
