/*
 * String helpers the connector shares: UTF-8 bytes for stored bodies and schemas, JSON or YAML
 * text normalised to JSON before parsing, and non-throwing XML and JSON parse attempts.
 */
using System.Text;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using Obnonia.ApiConnector.Optimizely.Core.Common.Utility;

namespace Obnonia.ApiConnector.Optimizely.Shared.Extensions
{
    public static class StringExtensions
    {
        public static byte[] ToBytes(this string value)
        {
            return value == null ? null : Encoding.UTF8.GetBytes(value);
        }

        /// <summary>
        /// Trims whitespace and a leading byte order mark; JSON held as one quoted, escaped string
        /// is unwrapped to its content, and a YAML document is turned into JSON.
        /// </summary>
        public static string NormalizeJsonString(this string value)
        {
            var text = value?.Trim().TrimStart('\uFEFF').Trim() ?? string.Empty;
            if (text.Length > 1 && text[0] == '"' && text[^1] == '"')
            {
                text = JToken.Parse(text).Value<string>()?.Trim() ?? string.Empty;
            }
            return text.Length == 0 || text[0] is '{' or '[' ? text : text.ToJson();
        }

        public static bool TryParseXml(this string value, out XDocument document)
        {
            document = null;
            if (string.IsNullOrWhiteSpace(value) || !value.TrimStart().StartsWith('<')) return false;
            try
            {
                document = XDocument.Parse(value);
                return true;
            }
            catch (System.Xml.XmlException)
            {
                return false;
            }
        }

        public static bool TryParseJson(this string value, out JToken token)
        {
            token = null;
            if (string.IsNullOrWhiteSpace(value)) return false;
            try
            {
                token = JToken.Parse(value);
                return true;
            }
            catch (Newtonsoft.Json.JsonReaderException)
            {
                return false;
            }
        }
    }
}
