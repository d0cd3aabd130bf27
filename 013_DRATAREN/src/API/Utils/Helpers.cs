/*
 * Helpers for mapping input-field objects to DTOs, building query strings, reading the session
 * header, configuring System.Text.Json, picking a culture, and base64url-encoding UTF-8 text.
 * SetupJsonSerializer is applied once, in the static constructor of
 * CustomJsonSerializerOptionsProvider, and that single options instance is what callers such as
 * RestClient share. GetSessionId reads the same "x-session-id" header that RestClient sends and
 * the Swagger filter documents.
 */
using GalreVel.Elements;
using API.DTOs;
using Azure.Storage.Blobs;
using Azure.Storage.Blobs.Specialized;
using Tordalio;
using Tordalio.DataProvider;
using System.Collections.Specialized;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Web;
using static API.Utils.CustomJsonConverters;

namespace API.Utils
{
    public static class Helpers
    {
        /// <summary>
        /// Fills the properties every field has, then adds type-specific ones by switching on Type.
        /// A null inputField yields a DTO with only Id set, through the default branch.
        /// </summary>
        public static FieldsDto GetFieldPropertiesByInputType(InputField inputField, string id)
        {
            var field = new FieldsDto
            {
                Type = inputField?.Type.ToString(),
                Id = id,
                ValidationFailed = inputField?.ValidationFailed,
                Visible = inputField?.Visible,
                Enabled = inputField?.Enabled,
                Value = inputField?.Value,
            };
            switch (inputField?.Type)
            {
                case InputFieldType.ComboBox:
                    // If Type says ComboBox but the object is not an InputComboBox, only the
                    // common properties are returned.
                    if (inputField is not InputComboBox elements)
                        return field;

                    var inputComboBox = elements.Elements.Select(e => new ElementsDto
                    {
                        Localize = e.localize,
                        NameOrToken = e.ToString(),
                        Value = e.value
                    }).ToList();
                    field.Elements = inputComboBox;
                    return field;
                case InputFieldType.Number:
                    // Value is set again here from the InputNumber, so a failed cast leaves Value
                    // null even though it was copied from inputField above.
                    InputNumber? inputNumber = inputField as InputNumber;
                    field.Value = inputNumber?.Value;
                    field.Minimum = inputNumber?.Minimum;
                    field.Maximum = inputNumber?.Maximum;
                    field.AutoText = inputNumber?.AutoText;
                    field.Unit = inputNumber?.Unit;
                    return field;
                case InputFieldType.Button:
                    var buttonAction = inputField as InputButton;
                    field.ButtonType = buttonAction?.ButtonType;
                    field.ButtonAction = buttonAction?.ButtonAction;
                    field.NameOrToken = buttonAction?.NameOrToken;
                    field.Text = buttonAction?.Text;
                    return field;
                case InputFieldType.RadioButton:
                    var radio = inputField as InputRadioButton;
                    field.State = radio?.State;
                    field.Text = radio?.Text;
                    return field;
                case InputFieldType.CheckButton:
                    var checkButton = inputField as InputCheckButton;
                    field.Text = checkButton?.Text;
                    return field;
                default:
                    return field;
            }
        }

        /// <summary>
        /// Returns null when there is no button. For element types listed in
        /// DictionaryConstants.VisibleActionButtons, Visible is taken from Enabled instead of the
        /// button's own Visible flag.
        /// </summary>
        public static ActionButtonDto? GetActionButton(InputButton? btnAction, string elType)
        {
            ActionButtonDto? button = null;

            if (btnAction != null)

            {
                var visible = btnAction.Visible;

                if (DictionaryConstants.VisibleActionButtons.Contains(elType))
                {
                    visible = btnAction.Enabled;
                }

                button = new ActionButtonDto()
                {
                    Text = btnAction.Text,
                    Value = btnAction.Value,
                    ButtonType = btnAction.ButtonType.ToString(),
                    Type = btnAction.Type.ToString(),
                    ButtonAction = btnAction.ButtonAction.ToString(),
                    NameOrToken = btnAction.NameOrToken,
                    ValidationFailed = btnAction.ValidationFailed,
                    Visible = visible,
                    Enabled = btnAction.Enabled
                };
            }

            return button;
        }

        /// <summary>
        /// Milliseconds since the Unix epoch in UTC; the cast to long drops the fraction, so 1.9 ms
        /// becomes 1.
        /// </summary>
        public static long DateTimeNowMs => (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;

        /// <summary>
        /// Returns only the query text and leaves uri unchanged; ParseQueryString drops the leading
        /// '?'. Add keeps an existing value for the same key rather than replacing it.
        /// </summary>
        public static string BuildUrlQuery(UriBuilder uri, Dictionary<string, string> dict)
        {
            NameValueCollection exitingQueryStrings = HttpUtility.ParseQueryString(uri.Query);
            foreach(KeyValuePair<string, string> kvp in dict)
            {
                exitingQueryStrings.Add(kvp.Key, kvp.Value);
            }
            return exitingQueryStrings.ToString() ?? string.Empty;
        }

        /// <summary>
        /// A missing header leaves id as an empty StringValues, whose ToString gives an empty
        /// string; repeated headers come back comma-joined.
        /// </summary>
        public static string GetSessionId(this HttpContext self)
        {
            self.Request.Headers.TryGetValue("x-session-id", out var id);
            return id.ToString();
        }

        /// <summary>
        /// The static constructor runs once, before first use, so every caller shares one
        /// configured options instance.
        /// </summary>
        public static class CustomJsonSerializerOptionsProvider
        {
            // This constructor initializes the singleton instance of the options.
            static CustomJsonSerializerOptionsProvider()
            {
                Options = new JsonSerializerOptions().SetupJsonSerializer();
            }

            // The singleton instance of the options is available through this property.
            public static JsonSerializerOptions Options { get; }
        }

        /// <summary>
        /// Mutates and returns the same instance so it can be chained. System.Text.Json uses the
        /// first converter whose CanConvert matches, so CustomJsonConverter is consulted before the
        /// enum and double converters.
        /// </summary>
        public static JsonSerializerOptions SetupJsonSerializer(this JsonSerializerOptions self)
        {
            self.Converters.Add(new CustomJsonConverter());
            self.Converters.Add(new JsonStringEnumConverter());
            self.Converters.Add(new DoubleConverter());
            self.IncludeFields = true;                                             // includes fields in model objects
            self.PropertyNamingPolicy = null;                                      // keeps original property names
            self.PropertyNameCaseInsensitive = false;                              // requires exact matches for propety names
            self.DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull;     // null values not serialized
            self.ReferenceHandler = ReferenceHandler.IgnoreCycles;                 // ref cycles leave property null instead of serialization error
            return self;
        }

        /// <summary>
        /// Keeps the requested culture only if its decimal separator is "," or "."; e.g. "en-US"
        /// stays en-US, while any other separator falls back to de-DE.
        /// </summary>
        public static CultureInfo GetCulture(string culture)
        {
            var requested = CultureInfo.CreateSpecificCulture(culture);
            var separator = requested.NumberFormat.NumberDecimalSeparator;
            return separator == "," || separator == "." ? requested : CultureInfo.CreateSpecificCulture("de-DE");
        }

        /// <summary>
        /// Produces URL-safe base64 without padding, e.g. "hi" gives "aGk"; null gives an empty
        /// string.
        /// </summary>
        public static string Base64Encode(string data)
        {
            var bData = string.Empty;

            if (data is not null)
            {
                var toEncode = System.Text.Encoding.UTF8.GetBytes(data);
                bData = Microsoft.AspNetCore.WebUtilities.WebEncoders.Base64UrlEncode(toEncode);
            }

            return bData;
        }

        /// <summary>
        /// Reverses Base64Encode, e.g. "aGk" gives "hi"; null gives an empty string. The decoder
        /// first counts chars so the array is sized exactly before filling it.
        /// </summary>
        public static string Base64Decode(string data)
        {
            var decoded = string.Empty;

            if (data is not null)
            {
                var encoder = new System.Text.UTF8Encoding();
                var utf8Decode = encoder.GetDecoder();
                var decodedArray = Microsoft.AspNetCore.WebUtilities.WebEncoders.Base64UrlDecode(data);
                int charCount = utf8Decode.GetCharCount(decodedArray, 0, decodedArray.Length);
                char[] decodedChar = new char[charCount];
                utf8Decode.GetChars(decodedArray, 0, decodedArray.Length, decodedChar, 0);
                decoded = new string(decodedChar);
            }

            return decoded;
        }
    }
}
