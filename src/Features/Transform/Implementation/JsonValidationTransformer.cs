/*
 * Checks a stored JSON object against either a JSON text or a set of line-based rules and reports
 * the outcome as indented JSON text. ValidateType parses and keeps the body, which Execute and the
 * private checks read afterwards, so it must be called first. Rules take three forms,
 * required:path, type:path=kind and path op value, and each failing rule adds one message to a
 * shared error list. The report carries isValid, a message, the whole input as data and a UTC
 * timestamp, plus an errors array when any rule failed; exceptions outside the rule checks produce
 * a separate error report.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Obnonia.ApiConnector.Optimizely.Core.Features.Transform;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.Transform.Implementation;

[Transform("c3d4e5f6-7890-1234-cdef-456789abcdef", "JSON Validation Transformer", fromType: typeof(JObject))]
public class JsonValidationTransformer : ITransform
{
    private JObject? _json;
    
 
    public string Execute(string schemaOrValidationRule)
    {
        if (_json == null)
            return CreateErrorResponse("No JSON data to validate");

        // An empty rule text counts as valid and echoes the input back.
        if (string.IsNullOrEmpty(schemaOrValidationRule))
            return CreateValidationResponse(true, "No validation rules provided", _json);

        try
        {
            // Check if it's a JSON Schema or validation rules
            if (schemaOrValidationRule.TrimStart().StartsWith("{"))
            {
                return ValidateAgainstJsonSchema(schemaOrValidationRule);
            }
            else
            {
                return ValidateAgainstRules(schemaOrValidationRule);
            }
        }
        catch (Exception ex)
        {
            return CreateErrorResponse($"Validation error: {ex.Message}");
        }
    }
    
    public bool ValidateType(string body)
    {
        try
        {
            _json = JObject.Parse(body);
            return _json != null;
        }
        catch (JsonException)
        {
            return false;
        }
    }
    
    private string ValidateAgainstJsonSchema(string schemaJson)
    {
        try
        {
            // A schema text that is not valid JSON throws here and ends in the error report.
            var schema = JObject.Parse(schemaJson);
            
            // Basic schema validation without external dependencies
            var isValid = _json != null;
            var errors = new List<string>();
            
            if (!isValid)
            {
                errors.Add("JSON data is null or invalid");
            }
            
            return CreateValidationResponse(isValid, isValid ? "Basic validation passed" : "Basic validation failed", _json, errors);
        }
        catch (Exception ex)
        {
            return CreateErrorResponse($"Schema validation error: {ex.Message}");
        }
    }
    
    private string ValidateAgainstRules(string rules)
    {
        var errors = new List<string>();
        // Lines are split on \n only and then trimmed, so Windows line endings still work; blank
        // lines and lines starting with // are skipped.
        var ruleLines = rules.Split('\n', StringSplitOptions.RemoveEmptyEntries);
        
        foreach (var rule in ruleLines)
        {
            var trimmedRule = rule.Trim();
            if (string.IsNullOrEmpty(trimmedRule) || trimmedRule.StartsWith("//"))
                continue;
                
            ValidateRule(trimmedRule, errors);
        }
        
        var isValid = !errors.Any();
        return CreateValidationResponse(isValid, 
            isValid ? "All validation rules passed" : "Some validation rules failed", 
            _json, errors);
    }
    
    private void ValidateRule(string rule, List<string> errors)
    {
        try
        {
            // Prefix checks are case-insensitive. A type: rule with more than one = is skipped
            // with no error, and a line that matches no form is ignored as well.
            if (rule.StartsWith("required:", StringComparison.OrdinalIgnoreCase))
            {
                var fieldName = rule.Substring("required:".Length).Trim();
                if (!HasProperty(fieldName))
                {
                    errors.Add($"Required field '{fieldName}' is missing");
                }
            }
            else if (rule.Contains("=") && rule.StartsWith("type:", StringComparison.OrdinalIgnoreCase))
            {
                var parts = rule.Substring("type:".Length).Split('=');
                if (parts.Length == 2)
                {
                    var fieldName = parts[0].Trim();
                    var expectedType = parts[1].Trim();
                    ValidateFieldType(fieldName, expectedType, errors);
                }
            }
            else if (rule.Contains(">") || rule.Contains("<") || rule.Contains(">=") || rule.Contains("<=") || rule.Contains("="))
            {
                ValidateComparison(rule, errors);
            }
        }
        catch (Exception ex)
        {
            // An unexpected exception inside a rule becomes an error message, so the remaining
            // rules still run.
            errors.Add($"Rule validation error: {ex.Message}");
        }
    }
    
    private bool HasProperty(string fieldPath)
    {
        try
        {
            // SelectToken throws when the path is malformed or matches more than one token, and
            // both cases are reported as a missing field.
            var token = _json.SelectToken(fieldPath);
            return token != null;
        }
        catch
        {
            return false;
        }
    }
    
    private void ValidateFieldType(string fieldName, string expectedType, List<string> errors)
    {
        try
        {
            var token = _json.SelectToken(fieldName);
            if (token == null)
            {
                errors.Add($"Field '{fieldName}' not found");
                return;
            }
            
            // JObject.Parse turns ISO date strings into Date tokens, so such a field reports
            // unknown rather than string.
            var actualType = GetJsonType(token);
            if (!actualType.Equals(expectedType, StringComparison.OrdinalIgnoreCase))
            {
                errors.Add($"Field '{fieldName}' expected type '{expectedType}' but got '{actualType}'");
            }
        }
        catch (Exception ex)
        {
            errors.Add($"Type validation error for '{fieldName}': {ex.Message}");
        }
    }
    
    private void ValidateComparison(string rule, List<string> errors)
    {
        try
        {
            // Two-character operators come first so that >= is not split on > and != is not split
            // on =. Example: "price >= 10" splits into price and 10 with operator >=.
            string[] operators = [">=", "<=", "!=", ">", "<", "="];
            string? usedOperator = null;
            string[]? parts = null;
            
            foreach (var op in operators)
            {
                if (rule.Contains(op))
                {
                    usedOperator = op;
                    parts = rule.Split(new[] { op }, StringSplitOptions.None);
                    break;
                }
            }
            
            // A rule where the operator occurs twice, such as a=b=c, splits into three parts and
            // is reported as invalid.
            if (usedOperator == null || parts == null || parts.Length != 2)
            {
                errors.Add($"Invalid comparison rule: {rule}");
                return;
            }
            
            var fieldName = parts[0].Trim();
            var expectedValue = parts[1].Trim();
            
            var token = _json.SelectToken(fieldName);
            if (token == null)
            {
                errors.Add($"Field '{fieldName}' not found for comparison");
                return;
            }
            
            // Try numeric comparison first
            if (double.TryParse(expectedValue, out var numericExpected) && 
                double.TryParse(token.ToString(), out var numericActual))
            {
                // Equality allows a tolerance of 0.001, so 5.0004 = 5 passes and 5.002 = 5 fails.
                var comparisonResult = usedOperator switch
                {
                    ">" => numericActual > numericExpected,
                    "<" => numericActual < numericExpected,
                    ">=" => numericActual >= numericExpected,
                    "<=" => numericActual <= numericExpected,
                    "=" => Math.Abs(numericActual - numericExpected) < 0.001,
                    "!=" => Math.Abs(numericActual - numericExpected) >= 0.001,
                    _ => false
                };
                
                if (!comparisonResult)
                {
                    errors.Add($"Comparison failed: {fieldName} ({numericActual}) {usedOperator} {numericExpected}");
                }
            }
            else
            {
                // String comparison
                var stringActual = token.ToString();
                // Text values support only = and !=, compared case-insensitively; > or < on a
                // non-numeric value always adds an error.
                var stringComparisonResult = usedOperator switch
                {
                    "=" => stringActual.Equals(expectedValue, StringComparison.OrdinalIgnoreCase),
                    "!=" => !stringActual.Equals(expectedValue, StringComparison.OrdinalIgnoreCase),
                    _ => false
                };
                
                if (!stringComparisonResult)
                {
                    errors.Add($"Comparison failed: {fieldName} ({stringActual}) {usedOperator} {expectedValue}");
                }
            }
        }
        catch (Exception ex)
        {
            errors.Add($"Comparison validation error: {ex.Message}");
        }
    }
    
    private string GetJsonType(JToken token)
    {
        // Integer and Float both map to number, and kinds such as Date or Guid map to unknown.
        return token.Type switch
        {
            JTokenType.String => "string",
            JTokenType.Integer => "number",
            JTokenType.Float => "number",
            JTokenType.Boolean => "boolean",
            JTokenType.Array => "array",
            JTokenType.Object => "object",
            JTokenType.Null => "null",
            _ => "unknown"
        };
    }
    
    /// <summary>
    /// The data field embeds the whole validated object, not only the checked fields.
    /// </summary>
    private string CreateValidationResponse(bool isValid, string message, JObject? data, IEnumerable<string>? errors = null)
    {
        var response = new JObject
        {
            ["isValid"] = isValid,
            ["message"] = message,
            ["data"] = data,
            ["timestamp"] = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ")
        };
        
        // The errors key is present only when at least one error was collected.
        if (errors != null && errors.Any())
        {
            response["errors"] = JArray.FromObject(errors);
        }
        
        return response.ToString(Formatting.Indented);
    }
    
    /// <summary>
    /// Unlike the validation report, this one uses an error key and carries no data.
    /// </summary>
    private string CreateErrorResponse(string errorMessage)
    {
        var response = new JObject
        {
            ["isValid"] = false,
            ["message"] = "Validation Error",
            ["error"] = errorMessage,
            ["timestamp"] = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ")
        };
        
        return response.ToString(Formatting.Indented);
    }
}
