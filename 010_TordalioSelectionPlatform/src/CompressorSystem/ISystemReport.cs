/*
 * A report holds an operator and an array of compressor system outputs, both init-only, and hints
 * that stay settable afterwards.
 */
using Tordalio.Selection.Platform.Operator;
using Domain.Models;

namespace Tordalio.Selection.Platform.CompressorSystem
{
    public interface ISystemReport
    {
        IOperator Operator { get; init; }
        CompressorSystemOutput[] Outputs { get; init; }
        Hints Hints { get; set; }
    }
}
