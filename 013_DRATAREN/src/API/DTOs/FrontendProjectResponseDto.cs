/*
 * Project payloads exchanged with the frontend: stored project metadata, a user's project with
 * calculation inputs, global options and dirty/deleted flags, a save request, a body naming a
 * project id, and a success/error response wrapping the project information.
 */
using Tordalio;

namespace API.DTOs
{
    public class ProjectInformationDto
    {
        public string? Text { get; set; }
        public int? Value { get; set; }
        public DateTime? Date { get; set; }
        public string? Module { get; set; }
    }

    public class UserProjectInformationDto
    {
        public CalculationInput? Inputs { get; set; }
        public GlobalOptions? Options { get; set; }
        public ProjectInformationDto? ProjectInformation { get; set; }
        public bool? IsDirty { get; set; }
        public bool? IsDeleted { get; set; }
    }

    public class SaveProjectInformationDto
    {
        /// <summary>
        /// The sole constructor makes GlobalOptions mandatory at creation; the other fields keep
        /// their defaults until set.
        /// </summary>
        public SaveProjectInformationDto(GlobalOptions options)
        {
            Options = options;
        }
        public CalculationInput? Inputs { get; set; }
        public enModulID ModuleId { get; set; }
        public string? ProjectTitle { get; set; }
        public GlobalOptions Options { get; set; }
        public DateTime Date { get; set; }
    }

    public class ProjectBodyDto
    {
        public int? ProjectId { get; set; }
        public CalculationInput? Inputs { get; set; }
        public GlobalOptions? Options { get; set; }
    }

    public class ProjectResponseDto
    {
        public bool Success { get; set; }
        public string? Error { get; set; }
        public UserProjectInformationDto UserProjectInformation { get; set; }
    }
}
