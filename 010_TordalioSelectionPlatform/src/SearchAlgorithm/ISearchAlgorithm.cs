using System.Threading.Tasks;
using System.Collections.Generic;
using Tordalio.Selection.Platform.Operator;
using Tordalio.Selection.Platform.Results;
using Domain.Models;
using Tordalio.Selection.Platform.CompressorSystem;

namespace Tordalio.Selection.Platform.SearchAlgorithm
{
    /// <summary>
    /// Iterates over operators and produces list of results that match user requirements.
    /// </summary>
    public interface ISearchAlgorithm
	{
		Task<IList<Result<ISystemReport>>> SearchOperators(IEnumerable<Result<IOperator>> operators, double searchTarget);
	}

	/// <summary>
	/// Supplies the per-report value the search works on.
	/// </summary>
	public interface ISearchFocus
	{
		/// <summary>
		/// Sets the system mode and inverter type on the focus. Call it before reading the search
		/// variable for any report.
		/// </summary>
		void Initialize(SystemMode systemMode, FrequencyInverterType frequencyInverterType);
		double GetSearchVariable(ISystemReport report);
	}
}
