/*
 * Row pairing a platform series enum with two text columns, plus a predicate factory that matches
 * rows by both text values.
 */
using System.Linq.Expressions;

namespace Domain.Models.WTordalioEntities;

    /// <summary>
    /// Corresponds to the Tordalio WTordalioDB 'validComprkindSeriesCombination' Table.
    /// </summary>
    public class ValidComprKindSeriesCombinations
    {
        public Series PlatformSeries { get; set; }
        public required string ComprKind { get; set; }
        public required string WbSeries { get; set; }

        /// <summary>
        /// In memory == is case-sensitive; PlatformSeries is not compared, so one call can match
        /// rows for several platform series.
        /// </summary>
        public static Expression<Func<ValidComprKindSeriesCombinations, bool>> MatchesExpression(string wbitzerSeries, string comprkind)
        {
            return validCombo =>
                validCombo.ComprKind == comprkind
                && validCombo.WbSeries == wbitzerSeries;
        }
    }
