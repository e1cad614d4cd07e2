/*
 * Converts YAML text to indented JSON by deserializing it into a plain object graph and
 * serializing that with Newtonsoft. Blank input returns an empty string.
 */
using YamlDotNet.Serialization;
using YamlDotNet.Serialization.NamingConventions;
using Newtonsoft.Json;

namespace Obnonia.ApiConnector.Optimizely.Core.Common.Utility
{
    public static class YamlJsonExtensions
    {
        public static string ToJson(this string yamlContent)
        {
            if (string.IsNullOrWhiteSpace(yamlContent))
                return string.Empty;

            var deserializer = new DeserializerBuilder()
                .WithNamingConvention(CamelCaseNamingConvention.Instance)
                .Build();

            // By default, deserializing to object yields dictionaries, lists and string scalars,
            // so YAML numbers and booleans come out as JSON strings.
            var yamlObject = deserializer.Deserialize<object>(new StringReader(yamlContent));

            return JsonConvert.SerializeObject(yamlObject, Formatting.Indented);
        }
    }
}
