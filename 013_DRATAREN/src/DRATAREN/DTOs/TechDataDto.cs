/*
 * Carries technical data: an input element and rows of result entries.
 */
namespace DRATAREN.DTOs
{
    public class TechDataDto
    {
        public InputElementsDto InputElement { get; set; }
        public List<List<TechDataResultDto>> TechDataResultList { get; set; }
    }
}
