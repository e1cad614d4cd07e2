/*
 * Selects parts of a JSON body with JSONPath and returns them as text. ValidateType parses the
 * body and keeps it in a field that Execute then queries, so the two must be called in that order
 * on the same instance. A single match is formatted by token type, several matches are gathered
 * into an indented JSON array, and no match yields the text null.
 */
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Obnonia.ApiConnector.Optimizely.Core.Features.Transform;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.Transform.Implementation;

[Transform("b2c3d4e5-6f78-9012-bcde-f23456789abc", "JSONPath Transformer", fromType: typeof(JObject))]
public class JsonPathTransformer : ITransform
{
    private JObject? _json;
    
 
    public string Execute(string jsonPath)
    {
        if (_json == null)
            return "null";

        if (string.IsNullOrEmpty(jsonPath))
            return _json.ToString(Formatting.Indented);

        try
        {
            var tokens = _json.SelectTokens(jsonPath);
            
            // Example: for body [1,2] the stored object is {"items":[1,2]}, so path $.items[*]
            // gives two tokens and returns the array [1, 2] indented.
            if (!tokens.Any())
                return "null";

            if (tokens.Count() == 1)
            {
                var token = tokens.First();
                return FormatToken(token);
            }
            else
            {
                var arrayResult = new JArray();
                foreach (var token in tokens)
                {
                    arrayResult.Add(token);
                }
                return arrayResult.ToString(Formatting.Indented);
            }
        }
        catch (JsonException ex)
        {
            // Invalid paths give an error object as text rather than an exception.
            return $"{{\"error\": \"JSONPath error: {ex.Message}\"}}";
        }
    }
 
    
    public bool ValidateType(string body)
    {
        try
        {
            var parsed = JToken.Parse(body);
            
            if (parsed is JObject jsonObject)
            {
                _json = jsonObject;
                return true;
            }
            else if (parsed is JArray jsonArray)
            {
                // Convert array to object with "items" property for consistency
                _json = new JObject { ["items"] = jsonArray };
                return true;
            }
            
            // Scalars such as a bare number or string are rejected.
            return false;
        }
        catch (JsonException)
        {
            return false;
        }
    }

    private string FormatToken(JToken token)
    {
        // Format different token types appropriately
        switch (token.Type)
        {
            case JTokenType.Object:
            case JTokenType.Array:
                return token.ToString(Formatting.Indented);
            // String values are returned without their JSON quotes.
            case JTokenType.String:
                return token.ToString();
            case JTokenType.Integer:
            case JTokenType.Float:
                return ((JValue)token).ToString(CultureInfo.InvariantCulture);
            case JTokenType.Boolean:
                // JSON.NET renders booleans as True or False, so they are lowercased to match
                // JSON.
                return token.ToString().ToLowerInvariant();
            case JTokenType.Date:
                // A date read with an offset is held as local time, so it is turned back to UTC
                // before the Z is added.
                var date = (DateTime)token;
                return (date.Kind == DateTimeKind.Local ? date.ToUniversalTime() : date).ToString("yyyy-MM-ddTHH:mm:ss.fffZ");
            case JTokenType.Null:
                return "null";
            default:
                return token.ToString();
        }
    }
}
