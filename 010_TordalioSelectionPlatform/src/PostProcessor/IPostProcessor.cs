/*
 * Asynchronous pass that takes a list of report results and returns a list of report results.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.Results;

namespace Tordalio.Selection.Platform.PostProcessor;

public interface IPostProcessor
{
	Task<IList<Result<ISystemReport>>> PostProcess(IList<Result<ISystemReport>> reports);
}
