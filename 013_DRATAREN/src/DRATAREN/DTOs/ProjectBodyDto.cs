/*
 * Request body with an optional project id plus calculation inputs and global options.
 */
using Tordalio;

namespace DRATAREN.DTOs
{
    public class ProjectBodyDto
    {
        public int? ProjectId { get; set; }
        public CalculationInput? Inputs { get; set; }
        public GlobalOptions? Options { get; set; }
    }
}
