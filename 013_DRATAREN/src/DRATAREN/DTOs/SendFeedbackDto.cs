/*
 * Feedback form body. JsonPropertyName maps the camel-case JSON keys. Name and message default to
 * empty strings, while subject may be null.
 */
using System.Text.Json.Serialization;

namespace DRATAREN.DTOs
{
    public class SendFeedbackDto
    {
        [JsonPropertyName("subject")]
        public string? Subject { get; set; }

        [JsonPropertyName("name")]
        public string Name { get; set; } = string.Empty;

        [JsonPropertyName("feedbackMessage")]
        public string FeedbackMessage { get; set; } = string.Empty;
    }
}
