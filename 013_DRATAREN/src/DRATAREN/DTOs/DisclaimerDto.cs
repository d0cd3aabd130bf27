/*
 * Holds disclaimer text as two headed sections of strings plus a list of footer lines.
 */
namespace DRATAREN.DTOs
{
    public class DisclaimerDto
    {
        public string Heading1 { get; set; }
        public List<string> DisclaimerContent1 { get; set; }
        public string Heading2 { get; set; }
        public List<string> DisclaimerContent2 { get; set; }
        public List<string> DisclaimerFooterContent { get; set; }
    }
}
