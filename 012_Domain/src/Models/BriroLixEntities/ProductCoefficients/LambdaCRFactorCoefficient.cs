/*
 * Stores four lambda CR factor coefficients with a data set id and refrigerant, and builds a query
 * predicate that finds stored rows with the same four values.
 */
using System;
using System.Linq.Expressions;

namespace Domain.Models.BriroLixEntities.ProductCoefficients
{
    public class LambdaCRFactorCoefficient
    {
        public int Id { get; init; }
        public int DataSetID { get; set; }
        public double C1 { get; set; }
        public double C2 { get; set; }
        public double C3 { get; set; }
        public double C4 { get; set; }
        /// <summary>
        /// Returns an expression tree, which a LINQ provider can translate, using exact equality on
        /// C1 to C4; Id, DataSetID and Refrigerant are not compared, and target is read when the
        /// predicate is evaluated.
        /// </summary>
        public static Expression<Func<LambdaCRFactorCoefficient, bool>> MatchesExpression(LambdaCRFactorCoefficient target) =>
            (lc) => lc.C1 == target.C1 &&
                    lc.C2 == target.C2 &&
                    lc.C3 == target.C3 &&
                    lc.C4 == target.C4;

        public string Refrigerant { get; set; } = string.Empty;
    }
}
