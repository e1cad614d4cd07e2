/*
 * Turns a list of request properties into the parts of an outgoing HTTP request: a JSON body, a
 * JSON body filled from a template, a query string, a URL with path segments filled in, and a
 * header dictionary. Each public method keeps only properties marked as included. Body, template,
 * query and header values go through FormatPropertyValue, which reads Value, falls back to
 * TestValue and normalises dates and booleans. Body values then pass through
 * AddPropertyToJsonObject, which nests dotted names and chooses an array, parsed JSON or a typed
 * token. Placeholder prefixes route properties: path. goes to the URL, and header. and auth. go to
 * headers, with auth. handled according to the authentication method passed in.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Xml.Linq;
using Obnonia.ApiConnector.Optimizely.Core.Models;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.ApiClient.Service
{
    /// <summary>
    /// Service for building HTTP requests from request properties supporting multiple content types.
    /// </summary>
    public class RestRequestBuilderService : IRestRequestBuilderService
    {
        /// <summary>
        /// Compact serialization settings built once in the constructor and only read afterwards.
        /// </summary>
        private readonly JsonSerializerSettings _jsonSettings;

        public RestRequestBuilderService()
        {
            _jsonSettings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                DateFormatHandling = DateFormatHandling.IsoDateFormat,
                Formatting = Formatting.None
            };
        }

        /// <summary>
        /// Builds a JSON request payload from request properties.
        /// </summary>
        public async Task<string> BuildJsonRequestAsync(IEnumerable<RequestProperty> properties, string httpMethod = "POST")
        {
            // An absent or empty list yields an empty object, not an empty string.
            if (properties == null || !properties.Any())
            {
                return "{}";
            }

            var jsonObject = new JObject();
            // Excluded properties are dropped and the rest are added in OrderId order, with a
            // missing OrderId sorted as 0; OrderBy is stable, so equal keys keep their input
            // order. Prefixes are not filtered here, so a header.Accept property would nest as an
            // Accept field inside a header object.
            var orderedProperties = properties
                .Where(p => p.IsIncluded)
                .OrderBy(p => p.OrderId ?? 0);

            foreach (var property in orderedProperties)
            {
                await AddPropertyToJsonObject(jsonObject, property);
            }

            return JsonConvert.SerializeObject(jsonObject, _jsonSettings);
        }

        /// <summary>
        /// Builds a request payload using a template with placeholder substitution.
        /// </summary>
        public async Task<string> BuildJsonRequestFromTemplateAsync(string template, IEnumerable<RequestProperty> properties)
        {
            // A null, empty or whitespace template means the body is built from the properties
            // alone.
            if (string.IsNullOrWhiteSpace(template))
            {
                return await BuildJsonRequestAsync(properties);
            }

            var result = template;
            var includedProperties = properties.Where(p => p.IsIncluded);

            foreach (var property in includedProperties)
            {
                // Builds the double-brace token: for Placeholder customer.email the text searched
                // for is {{customer.email}}, and every occurrence is replaced with exact case
                // matching.
                var placeholder = $"{{{{{property.Placeholder}}}}}";
                var value = await FormatPropertyValue(property);

                // The value goes in with JSON string escaping but no quotes, so the template must
                // supply any quotes a string needs; a value shaped like a JSON object or array goes
                // in as it is, and a null value from a blank nullable property removes the token
                // entirely.
                result = result.Replace(placeholder, value == null || IsJsonString(value) ? value : HttpUtility.JavaScriptStringEncode(value));
            }

            // Validate that the result is valid JSON
            try
            {
                // Only a result that parses as a JSON object is returned; an array body or broken
                // syntax makes JObject.Parse throw, and the template is discarded in favour of the
                // object builder.
                JObject.Parse(result);
                return result;
            }
            catch (JsonException)
            {
                // If template building fails, fall back to JSON object building
                return await BuildJsonRequestAsync(properties);
            }
        }

        /// <summary>
        /// Builds query string parameters from request properties.
        /// </summary>
        public async Task<string> BuildQueryStringAsync(IEnumerable<RequestProperty> properties)
        {
            if (properties == null || !properties.Any())
            {
                return string.Empty;
            }

            var queryParams = new List<string>();
            // Only properties with a non-blank Value are kept, so a property with only a TestValue
            // never reaches the query string. The prefix is not checked, so every included
            // property with a value becomes a parameter.
            var includedProperties = properties.Where(p => p.IsIncluded && !string.IsNullOrWhiteSpace(p.Value));

            foreach (var property in includedProperties)
            {
                var formattedValue = await FormatPropertyValue(property);
                if (!string.IsNullOrWhiteSpace(formattedValue))
                {
                    // Name and value are form-encoded, so a space becomes +: Placeholder q with
                    // Value a b gives q=a+b. Pairs are joined with & and no leading ? is added.
                    queryParams.Add($"{HttpUtility.UrlEncode(property.Placeholder)}={HttpUtility.UrlEncode(formattedValue)}");
                }
            }

            return string.Join("&", queryParams);
        }

        /// <summary>
        /// Builds URL with path parameters substituted.
        /// </summary>
        public string BuildUrlWithPathParameters(string baseUrl, IEnumerable<RequestProperty> properties)
        {
            if (string.IsNullOrWhiteSpace(baseUrl) || properties == null)
            {
                return baseUrl;
            }

            var result = baseUrl;
            // Only included properties whose placeholder starts with path., in any case, take
            // part.
            var pathProperties = properties.Where(p => p.IsIncluded && p.Placeholder.StartsWith("path.", StringComparison.OrdinalIgnoreCase));

            foreach (var property in pathProperties)
            {
                // Substring(5) drops the five-character prefix and wraps the rest in single
                // braces: path.orderId becomes {orderId}.
                var paramName = $"{{{property.Placeholder.Substring(5)}}}"; // Remove "path." prefix
                // Matching ignores case, so {ORDERID} is also filled. The raw Value is used rather
                // than FormatPropertyValue, so TestValue and type formatting do not apply, and a
                // null Value leaves an empty segment.
                result = result.Replace(paramName, Uri.EscapeDataString(property.Value ?? ""), StringComparison.OrdinalIgnoreCase);
            }

            return result;
        }

        /// <summary>
        /// Extracts headers from request properties.
        /// </summary>
        public async Task<Dictionary<string, string>> ExtractHeadersAsync(IEnumerable<RequestProperty> properties, string? authMethod = null)
        {
            // Keys use the default case-sensitive comparer; a later property with the same name
            // overwrites an earlier one.
            var headers = new Dictionary<string, string>();

            if (properties == null)
            {
                return headers;
            }

            var headerProperties = properties.Where(p => p.IsIncluded &&
                (p.Placeholder.StartsWith("header.", StringComparison.OrdinalIgnoreCase) ||
                 p.Placeholder.StartsWith("auth.", StringComparison.OrdinalIgnoreCase)));

            foreach (var property in headerProperties)
            {
                var value = await FormatPropertyValue(property);
                // Blank formatted values are skipped, so no empty headers are added.
                if (!string.IsNullOrWhiteSpace(value))
                {
                    if (property.Placeholder.StartsWith("header.", StringComparison.OrdinalIgnoreCase))
                    {
                        // The rest keeps its case: header.Accept-Language gives an Accept-Language
                        // header.
                        var headerName = property.Placeholder.Substring(7); // Remove "header." prefix
                        headers[headerName] = value;
                    }
                    else if (property.Placeholder.StartsWith("auth.", StringComparison.OrdinalIgnoreCase))
                    {
                        // An auth. property may add a header under another name, or none,
                        // depending on authMethod.
                        await HandleAuthenticationProperty(headers, property, authMethod);
                    }
                }
            }

            return headers;
        }

        #region Private Methods

        /// <summary>
        /// Writes one property into the body under its placeholder path; a blank placeholder is
        /// ignored.
        /// </summary>
        private async Task AddPropertyToJsonObject(JObject jsonObject, RequestProperty property)
        {
            if (string.IsNullOrWhiteSpace(property.Placeholder))
            {
                return;
            }

            // A null here only comes from a blank raw value on a nullable property; a non-nullable
            // blank gives an empty string and is still written.
            var value = await FormatPropertyValue(property);

            // Skip null values unless nil values are included by default
            if (value == null && !property.IsNilIncludedByDefault.Equals(true))
            {
                return;
            }

            // Handle nested properties (e.g., "customer.email" -> {"customer": {"email": "value"}})
            var pathParts = property.Placeholder.Split('.');
            var currentObject = jsonObject;

            // Every segment but the last is a container: customer.address.city walks or creates
            // customer, then address, and writes city inside address. Existing objects are reused,
            // so properties sharing a prefix merge into one object.
            for (int i = 0; i < pathParts.Length - 1; i++)
            {
                var part = pathParts[i];
                if (!currentObject.ContainsKey(part))
                {
                    currentObject[part] = new JObject();
                }
                currentObject = (JObject)currentObject[part];
            }

            var finalPropertyName = pathParts.Last();

            // For a collection, text that parses as a JSON array is stored as that array; anything
            // else, such as red, is wrapped as the one-item array ["red"].
            if (property.IsCollection && !string.IsNullOrWhiteSpace(value))
            {
                try
                {
                    // Try to parse as array - wrap in try-catch to handle parsing errors
                    var arrayValue = JsonConvert.DeserializeObject<JArray>(value);
                    currentObject[finalPropertyName] = arrayValue;
                }
                catch (JsonException)
                {
                    // If not a valid array, treat as single item
                    currentObject[finalPropertyName] = new JArray(value);
                }
            }
            else if (IsJsonString(value))
            {
                // Try to parse as JSON object to avoid double encoding
                try
                {
                    // Brace- or bracket-delimited text is stored as real JSON, so {"a":1} becomes
                    // a nested object rather than a quoted string.
                    var parsedJson = JsonConvert.DeserializeObject(value);
                    currentObject[finalPropertyName] = JToken.FromObject(parsedJson);
                }
                catch (JsonException)
                {
                    // If parsing fails, treat as plain string
                    currentObject[finalPropertyName] = value;
                }
            }
            else
            {
                // Other values become typed tokens where the type allows, otherwise strings; a
                // null from a nil-included property stores a JSON null.
                currentObject[finalPropertyName] = ConvertValueByType(value, property.Type);
            }
        }


        /// <summary>
        /// Value is used when not null, otherwise TestValue; an empty but non-null Value does not
        /// fall back. Type names match case-insensitively, and an unknown or missing type leaves
        /// the text unchanged.
        /// </summary>
        private async Task<string> FormatPropertyValue(RequestProperty property)
        {
            var rawValue = property.Value ?? property.TestValue;

            if (string.IsNullOrWhiteSpace(rawValue))
            {
                return property.IsNullable ? null : string.Empty;
            }

            // Apply type-specific formatting
            switch (property.Type?.ToLowerInvariant())
            {
                case "date":
                case "datetime":
                    if (DateTime.TryParse(rawValue, null, DateTimeStyles.AdjustToUniversal, out var dateValue))
                    {
                        // Text DateTime.TryParse accepts under the current culture becomes
                        // year-month-day, a literal T, 24-hour time with milliseconds, and a
                        // literal Z, a value with an offset being turned to UTC first; rejected
                        // text falls through unchanged.
                        return dateValue.ToString("yyyy-MM-ddTHH:mm:ss.fffZ");
                    }
                    break;

                case "bool":
                case "boolean":
                    if (bool.TryParse(rawValue, out var boolValue))
                    {
                        // bool.TryParse ignores case, so True becomes true; other text falls
                        // through unchanged.
                        return boolValue.ToString().ToLowerInvariant();
                    }
                    break;

                case "number":
                case "decimal":
                case "double":
                case "float":
                    // Preserve numbers as-is
                    return rawValue;

                case "int":
                case "integer":
                    // The integer check passes or fails, but the original text is returned either
                    // way.
                    if (int.TryParse(rawValue, out _))
                    {
                        return rawValue;
                    }
                    break;
            }

            return rawValue;
        }

        /// <summary>
        /// Maps one auth. property to a header; the method name is compared case-insensitively.
        /// </summary>
        private async Task HandleAuthenticationProperty(Dictionary<string, string> headers, RequestProperty property, string? authMethod)
        {
            var value = await FormatPropertyValue(property);

            if (string.IsNullOrWhiteSpace(value))
            {
                return;
            }

            switch (authMethod?.ToLowerInvariant())
            {
                case "bearer":
                    // With bearer, only auth.token counts, producing Authorization: Bearer
                    // followed by the value; other auth. properties add nothing.
                    if (property.Placeholder.Equals("auth.token", StringComparison.OrdinalIgnoreCase))
                    {
                        headers["Authorization"] = $"Bearer {value}";
                    }
                    break;

                case "apikey":
                    // With apikey, only auth.apikey counts and goes into X-API-Key.
                    if (property.Placeholder.Equals("auth.apikey", StringComparison.OrdinalIgnoreCase))
                    {
                        headers["X-API-Key"] = value;
                    }
                    break;

                case "basic":
                    // Basic credentials are not added as headers here
                    break;

                // Any other method, including none, uses the text after auth. as the header name:
                // auth.X-Tenant gives an X-Tenant header.
                default:
                    // Generic auth header
                    var headerName = property.Placeholder.Substring(5); // Remove "auth." prefix
                    headers[headerName] = value;
                    break;
            }
        }

        /// <summary>
        /// Checks if a string is JSON string
        /// </summary>
        private bool IsJsonString(string value)
        {
            // A shape check only: the trimmed text must start and end with matching braces or
            // brackets. Content is not validated, so callers still catch parse errors.
            if (string.IsNullOrWhiteSpace(value))
                return false;

            value = value.Trim();
            return (value.StartsWith("{") && value.EndsWith("}")) || (value.StartsWith("[") && value.EndsWith("]"));
        }

        /// <summary>
        /// 42 with type int gives a number, true with boolean a boolean, 3.5 with number a double;
        /// unparseable text or any other type stays a string.
        /// </summary>
        private JToken ConvertValueByType(string value, string type)
        {
            if (string.IsNullOrWhiteSpace(value))
                return null;

            switch (type?.ToLowerInvariant())
            {
                case "bool":
                case "boolean":
                    if (bool.TryParse(value, out bool boolValue))
                        return boolValue;
                    break;

                case "integer":
                case "int":
                    if (int.TryParse(value, out int intValue))
                        return intValue;
                    break;

                case "decimal":
                case "number":
                case "double":
                case "float":
                    if (double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double doubleValue))
                        return doubleValue;
                    break;
            }

            return value; // Default to string
        }

        #endregion
    }
}
