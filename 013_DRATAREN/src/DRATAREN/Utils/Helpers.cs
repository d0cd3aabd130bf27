/*
 * Static helpers shared across the API: they map input field and button objects onto DTOs, build
 * query strings, read the session header, encode and decode URL-safe Base64, pick a culture and
 * configure System.Text.Json. GetFieldPropertiesByInputType fills the common properties first and
 * then adds type-specific ones based on the field's Type value. SetupJsonSerializer configures an
 * options instance, and the nested provider applies it once to build the shared Options, which
 * RestClient also uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Web;
using Tordalio;
using DRATAREN.DTOs;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;

namespace DRATAREN.Utils
{
    public static class Helpers
    {
        /// <summary>
        /// Common properties are read through null-conditional access, so a null inputField yields
        /// a DTO that holds only the id. The switch then sees a null Type and matches no case.
        /// </summary>
        public static FieldsDto GetFieldPropertiesByInputType(InputField inputField, string id)
        {
            var result = new FieldsDto()
            { Id = id, Type = inputField?.Type.ToString(), ValidationFailed = inputField?.ValidationFailed, Visible = inputField?.Visible, Enabled = inputField?.Enabled, Value = inputField?.Value };

            switch (inputField?.Type)
            {
                case InputFieldType.ComboBox:

                    InputComboBox comboBoxAction = inputField as InputComboBox;
                    // The cast fails when the object's runtime class does not match its Type
                    // value; Elements then stays unset.
                    if (comboBoxAction == null)
                    {
                        break;
                    }

                    // Each element's display name comes from its ToString result, while localize
                    // and value are copied unchanged.
                    List<ElementsDto> elements = comboBoxAction.Elements.Select(e => new ElementsDto { Localize = e.localize, NameOrToken = e.ToString(), Value = e.value }).ToList();

                    result.Elements = elements;

                    break;

                case InputFieldType.Number:

                    InputNumber numberAction = inputField as InputNumber;

                    // Value is set again from the InputNumber view, replacing the value assigned
                    // in the initializer above.
                    result.Value = numberAction?.Value;
                    result.Minimum = numberAction?.Minimum;
                    result.Maximum = numberAction?.Maximum;
                    result.AutoText = numberAction?.AutoText;
                    result.Unit = numberAction?.Unit;
                    break;

                case InputFieldType.Button:

                    InputButton buttonAction = inputField as InputButton;

                    result.ButtonType = buttonAction?.ButtonType;
                    result.ButtonAction = buttonAction?.ButtonAction;
                    result.NameOrToken = buttonAction?.NameOrToken;
                    result.Text = buttonAction?.Text;

                    break;

                case InputFieldType.RadioButton:

                    InputRadioButton radioAction = inputField as InputRadioButton;

                    result.State = radioAction?.State;
                    result.Text = radioAction?.Text;

                    break;

                case InputFieldType.CheckButton:

                    InputCheckButton checkBtnAction = inputField as InputCheckButton;

                    result.Text = checkBtnAction?.Text;

                    break;
            }

            return result;
        }

        /// <summary>
        /// Returns null for a null button; enum-typed members are converted to their names with
        /// ToString.
        /// </summary>
        public static ActionButtonDto GetActionButton(InputButton btnAction, string elType)
        {
            ActionButtonDto actionButton = null;
            if (btnAction != null)
            {
                var visible = btnAction.Visible;
                // For element types listed in VisibleActionButtons, Visible mirrors Enabled
                // instead of the button's own flag, so a disabled button of such a type is
                // reported as hidden.
                if (DictionaryConstants.VisibleActionButtons.Contains(elType))
                {
                    visible = btnAction.Enabled;
                }

                actionButton = new ActionButtonDto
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

            return actionButton;
        }

        /// <summary>
        /// Milliseconds elapsed since the Unix epoch in UTC, truncated to a whole number by the
        /// cast to long.
        /// </summary>
        public static long DateTimeNowMs => (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;

        /// <summary>
        /// Adds params to the query of a url using a dictionary<br/>
        /// Maintains original Url
        /// </summary>
        /// <param name="uri">Url to work on</param>
        /// <param name="dict">Dictionary of params to add to your Url</param>
        /// <returns>Query string with the params added</returns>
        public static string BuildUrlQuery(UriBuilder uri, Dictionary<string, string> dict)
        {
            // The existing query is parsed into a name-value collection. Add keeps earlier values,
            // so a key that is already present gets a second value: "a=1" plus {a:2} gives
            // "a=1&a=2".
            var query = HttpUtility.ParseQueryString(uri.Query);
            foreach (var param in dict)
            {
                query.Add(param.Key, param.Value);
            }

            // Only the URL-encoded query is returned, without a leading '?', and the UriBuilder
            // itself is left unchanged.
            return query.ToString() ?? string.Empty;
        }

        /// <summary>
        /// Gets the session ID from the Http request header
        /// </summary>
        /// <param name="self">HttpContext that contains the Http request header</param>
        /// <returns>The value of the request header field "x-session-id" - Session ID string</returns>
        public static string GetSessionId(this HttpContext self)
        {
            // When the header is absent, the out value stays empty and ToString returns an empty
            // string; several values are joined with commas.
            self.Request.Headers.TryGetValue("x-session-id", out var sessionId);
            return sessionId.ToString();
        }

        public static class CustomJsonSerializerOptionsProvider
        {
            /// <summary>
            /// Runs once on first access, so every caller shares one options instance.
            /// System.Text.Json rejects changes to options after they have been used.
            /// </summary>
            static CustomJsonSerializerOptionsProvider()
            {
                Options = new JsonSerializerOptions().SetupJsonSerializer();
            }

            public static JsonSerializerOptions Options { get; }
        }

        /// <summary>
        /// Mutates the given options in place and returns the same instance so the call can be
        /// chained.
        /// </summary>
        public static JsonSerializerOptions SetupJsonSerializer(this JsonSerializerOptions self)
        {
            // When several converters can handle a type, the one added first wins, so
            // CustomJsonConverter takes precedence over the two that follow it.
            self.Converters.Add(new CustomJsonConverter());
            self.Converters.Add(new JsonStringEnumConverter());
            self.Converters.Add(new DoubleConverter());
            self.IncludeFields = true;
            // A null naming policy keeps member names unchanged in JSON, and case-sensitive
            // matching means incoming names must match them exactly to bind.
            self.PropertyNamingPolicy = null;
            self.PropertyNameCaseInsensitive = false;
            self.DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull;
            // Nulls are left out on write, and a reference that would form a cycle is written as
            // null instead of throwing.
            self.ReferenceHandler = ReferenceHandler.IgnoreCycles;
            return self;
        }

        /// <summary>
        /// Returns the specific culture when its decimal separator is a comma or a dot; for
        /// example, "en-US" uses a dot. Any other separator falls back to de-DE.
        /// </summary>
        public static System.Globalization.CultureInfo GetCulture(string culture)
        {
            var cultureInfo = System.Globalization.CultureInfo.CreateSpecificCulture(culture);

            var numberDecimalSeparator = cultureInfo.NumberFormat.NumberDecimalSeparator;
            if (numberDecimalSeparator == "," || numberDecimalSeparator == ".")
            {
                return cultureInfo; 
            }

            return System.Globalization.CultureInfo.CreateSpecificCulture("de-DE");
        }

        public static string Base64Encode(string data)
        {
            // Null input gives an empty string. Otherwise the UTF-8 bytes are encoded with the
            // URL-safe alphabet ('-' and '_') and without '=' padding, which Base64Decode
            // reverses.
            string base64Encoded = string.Empty;
            if (data != null)
            {
                byte[] plainTextBytes = Encoding.UTF8.GetBytes(data);
                base64Encoded = WebEncoders.Base64UrlEncode(plainTextBytes);
            }

            return base64Encoded;
        }

        public static string Base64Decode(string data)
        {
            string base64Decoded = string.Empty;
            if (data != null)
            {
                UTF8Encoding utf8Encoder = new UTF8Encoding();
                Decoder utf8Decoder = utf8Encoder.GetDecoder();

                // Reverses Base64Encode and returns an empty string for null. The characters are
                // counted before decoding so the array is sized exactly.
                byte[] base64Bytes = WebEncoders.Base64UrlDecode(data);
                int charCount = utf8Decoder.GetCharCount(base64Bytes, 0, base64Bytes.Length);
                char[] decodedChar = new char[charCount];
                utf8Decoder.GetChars(base64Bytes, 0, base64Bytes.Length, decodedChar, 0);
                base64Decoded = new string(decodedChar);
            }

            return base64Decoded;
        }
    }
}
