/*
 * Summarizes one build run by id, finish time, and the Azure DevOps build result and status enums,
 * each nullable.
 */
using Microsoft.TeamFoundation.Build.WebApi;

namespace DRATAREN.DTOs
{
    public class PipelineDataDto
    {
        public int Id { get; set; }
        public DateTime? FinishTime { get; set; }
        public BuildResult? Result { get; set; }
        public BuildStatus? Status { get; set; }
    }
}
