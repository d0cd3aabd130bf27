/*
 * A user's project: calculation inputs, options and project information, with nullable dirty and
 * deleted flags.
 */
using Tordalio;

namespace DRATAREN.DTOs
{
    public class UserProjectInformationDto
    {
        public CalculationInput? Inputs { get; set; }
        public GlobalOptions? Options { get; set; }
        public ProjectInformationDto? ProjectInformation { get; set; }
        public bool? IsDirty { get; set; }
        public bool? IsDeleted { get; set; }
    }
}
