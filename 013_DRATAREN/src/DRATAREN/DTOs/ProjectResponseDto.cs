/*
 * Result of a project operation: success flag, optional error message and the project data.
 */
namespace DRATAREN.DTOs
{
    public class ProjectResponseDto
    {
        public bool Success { get; set; }
        public string? Error { get; set; }
        public UserProjectInformationDto UserProjectInformation { get; set; }
    }
}
