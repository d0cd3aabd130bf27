/*
 * Stores one set of nine coefficients tagged with data set, operating mode, function id and
 * refrigerant, and builds a query predicate that finds rows holding the same coefficient values.
 */
using System;
using System.Linq.Expressions;
using System.Text.Json.Serialization;

namespace Domain.Models.BriroLixEntities.ProductCoefficients
{
    public class LambdaCoefficient
    {
        public int Id { get; init; }
        public int DataSetID { get; set; }
        public OperatingMode OpMode { get; set; }
        public int FunctionID { get; set; }
        public double C1 { get; set; }
        public double C2 { get; set; }
        public double C3 { get; set; }
        public double C4 { get; set; }
        public double C5 { get; set; }
        public double C6 { get; set; }
        public double C7 { get; set; }
        public double C8 { get; set; }
        public double C9 { get; set; }

        /// <summary>
        /// Compares only C1 to C9 with exact equality, so two rows that differ only in OpMode,
        /// FunctionID, DataSetID, Refrigerant or Id still match; target's properties are read when
        /// the predicate is evaluated.
        /// </summary>
        public static Expression<Func<LambdaCoefficient, bool>> MatchesExpression(LambdaCoefficient target) =>
            (lc) => lc.C1 == target.C1 &&
                    lc.C2 == target.C2 &&
                    lc.C3 == target.C3 &&
                    lc.C4 == target.C4 &&
                    lc.C5 == target.C5 &&
                    lc.C6 == target.C6 &&
                    lc.C7 == target.C7 &&
                    lc.C8 == target.C8 &&
                    lc.C9 == target.C9;
        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        public string Refrigerant { get; set; } = string.Empty;
    }
}
