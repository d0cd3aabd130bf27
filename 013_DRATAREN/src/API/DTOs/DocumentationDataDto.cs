/*
 * One documentation list entry, either a headline row marked by IsHeadln with its HeadlnTitle, or
 * a document with its code, title, grouping, local path, download URLs, language and format, plus
 * flags for HTML and video.
 */
using Tordalio;

namespace API.DTOs
{
    public class DocumentationDataDto
    {
        public string? Key { get; set; }
        public bool IsHeadln { get; set; }
        public string? HeadlnTitle { get; set; }
        public string? DocuCode { get; set; }
        public string? DocuTitle { get; set; }
        public string? MajorGrp { get; set; }
        public string? MinorGrp { get; set; }
        public string? PathLocal { get; set; }
        public string? UrlSWDownload { get; set; }
        public string? UrlHPDownload { get; set; }
        public string? Lang { get; set; }
        public string? HtmlUrl { get; set; }
        public bool IsHtml { get; set; }
        public string? Format { get; set; }
        public bool HasVideo { get; set; }
    }
}
