/*
 * Extracts a value from a JSON object body, either with a JSONPath expression starting with $. or
 * with a plain dot path walked step by step. ValidateType parses and stores the body that Execute
 * reads, so it must run first on the same instance. A missing value yields the text null, and an
 * empty path or All Properties returns the whole object.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.Transform.Implementation;

[Transform("a1b2c3d4-5e6f-7890-abcd-ef1234567890", "JSON Transformer", fromType: typeof(JObject))]
public class JsonTransformer : ITransform
{
    private JObject? _json;
    
  
    public string Execute(string transformPath)
    {
        if (_json == null) return "{}";

        // If no transform path specified, return all properties as JSON
        if (string.IsNullOrEmpty(transformPath) || transformPath.Equals("All Properties", StringComparison.OrdinalIgnoreCase))
        {
            return _json.ToString(Formatting.Indented);
        }

        // Support JSONPath-like syntax for extracting values
        if (transformPath.StartsWith("$."))
        {
            try
            {
                var jsonPathResult = _json.SelectTokens(transformPath);
                // When a $. path matches nothing or throws, control falls through to the dot path
                // below, where the $ segment normally finds no property and returns null.
                if (jsonPathResult.Any())
                {
                    if (jsonPathResult.Count() == 1)
                    {
                        var token = jsonPathResult.First();
                        return token.Type == JTokenType.Object || token.Type == JTokenType.Array ? token.ToString(Formatting.Indented) : token.ToString();
                    }
                    else
                    {
                        return new JArray(jsonPathResult).ToString(Formatting.Indented);
                    }
                }
            }
            catch (JsonException)
            {
                // Fall through to simple property access
            }
        }

        // Simple property access - support for nested properties using dot notation
        try
        {
            // Example: "order.lines.0.sku" reads _json["order"]["lines"][0]["sku"]; a segment that
            // is a missing key, a non-number on an array or an index out of range returns null.
            // Keys containing a dot cannot be reached this way.
            var propertyPath = transformPath.Split('.');
            JToken? current = _json;

            foreach (var property in propertyPath)
            {
                if (current is JObject obj && obj.ContainsKey(property))
                {
                    current = obj[property];
                }
                else if (current is JArray arr && int.TryParse(property, out var index) && index >= 0 && index < arr.Count)
                {
                    current = arr[index];
                }
                else
                {
                    return "null";
                }
            }

            return current!.Type == JTokenType.Object || current.Type == JTokenType.Array ? current.ToString(Formatting.Indented) : current.ToString();
        }
        catch
        {
            return "null";
        }
    }
    
    public bool ValidateType(string body)
    {
        try
        {
            // Only a JSON object passes; arrays and scalars make JObject.Parse throw and give
            // false.
            _json = JObject.Parse(body);
            return _json != null;
        }
        catch (JsonException)
        {
            return false;
        }
    }
}
