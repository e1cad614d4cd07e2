/*
 * Fills request templates from a list of RequestProperty values in two independent ways. For URLs,
 * each property that has a value is put into the path first, then into any query values that
 * match, and otherwise is appended as a query parameter unless it is marked as a path parameter.
 * For JSON bodies, properties are grouped by placeholder name, and arrays whose first element is a
 * template are cloned to fit the number of values. Every exact "[name]" string is then replaced by
 * the next unused value for that name, and strings still shaped like placeholders are removed at
 * the end. A counter dictionary, created anew for each body build, carries each name's position
 * across the whole tree walk, so values are handed out in document order.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Obnonia.ApiConnector.Optimizely.Core.Common.Utility; // JsonExtensions
using Obnonia.ApiConnector.Optimizely.Core.Models;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.ModelMapper.Service.REST;

/// <summary>
/// Holds no state besides the logger, so calls do not share progress with each other.
/// </summary>
public class RestModelMapperService : IRestModelMapperService
{
    /// <summary>
    /// Used only to report a PATH-located property whose placeholder was not found in the path.
    /// </summary>
    private readonly ILogger<RestModelMapperService> _logger;

    /// <summary>
    /// Public entry point for the pure-template test; any token that is not an object yields false.
    /// </summary>
    public bool IsPureTemplate(JToken token)
    {
        return IsPureTemplateObject(token);
    }
    
    public RestModelMapperService(ILogger<RestModelMapperService> logger)
    {
        _logger = logger;
    }

    public string BuildUrlWithParameters(string baseUrl, IEnumerable<RequestProperty> properties)
    {
        if (string.IsNullOrWhiteSpace(baseUrl))
            throw new ArgumentException("Base URL cannot be null or empty.", nameof(baseUrl));

        if (properties == null)
            return baseUrl;

        // UriBuilder splits the URL so path and query can be edited separately; the path is then
        // unescaped so that a brace placeholder that arrives percent-encoded, such as %7Bid%7D,
        // still matches {id}.
        var uriBuilder = new UriBuilder(baseUrl);

        // Query params
        var queryParams = HttpUtility.ParseQueryString(uriBuilder.Query);

        // Path (dial in placeholders as they appear in the URL, e.g., {seqNumber})
        var decodedPath = Uri.UnescapeDataString(uriBuilder.Path);

        // Apply all placeholders using the place they live, else default to query string
        foreach (var prop in properties)
        {
            // A property with a null or empty value is skipped entirely, so its placeholder stays
            // literally in the URL and nothing is appended for it.
            if (string.IsNullOrEmpty(prop?.Value))
            {
                continue;
            }

            // Order matters: a placeholder found in the path is not also looked for in the query,
            // and only a property found in neither place reaches the fallback.
            if (TryResolveInPath(ref decodedPath, prop))
            {
                continue;
            }

            if (TryResolveInQuery(queryParams, prop))
            {
                continue;
            }

            AppendUnresolvedParameter(queryParams, prop, decodedPath);
        }

        // Persist decoded path with injected values
        uriBuilder.Path = decodedPath;
        // Persist resolved and unresolved query parameters
        uriBuilder.Query = queryParams.ToString();

        return uriBuilder.Uri.ToString();
    }

    // Helper: supported placeholder tokens for a given placeholder name.
    // Supports both {name} and [name] syntax in REST URLs and query strings.
    private static IEnumerable<string> PlaceholderTokens(string? placeholder)
    {
        // A blank name yields no tokens, so such a property can only reach the query-string
        // fallback.
        if (string.IsNullOrWhiteSpace(placeholder))
        {
            yield break;
        }

        // The brace form is tried first, which decides which form the path step replaces when both
        // are present.
        yield return "{" + placeholder + "}";
        yield return "[" + placeholder + "]";
    }

    // Path-based placeholder resolution handling both brace and bracket forms.
    private static bool TryResolveInPath(ref string decodedPath, RequestProperty prop)
    {
        // Prefer deterministic replaces using the known placeholder name first
        foreach (var token in PlaceholderTokens(prop.Placeholder))
        {
            if (!decodedPath.Contains(token, StringComparison.OrdinalIgnoreCase))
            {
                continue;
            }

            // Every occurrence of the token is replaced, ignoring case, with the value
            // percent-encoded before insertion; for example "a b/c" goes in as "a%20b%2Fc".
            decodedPath = decodedPath.Replace(token, Uri.EscapeDataString(prop.Value), StringComparison.OrdinalIgnoreCase);
            // Returns after the first form found, so if the path holds both {x} and [x], the
            // bracket form is left as it is.
            return true;
        }
        return false;
    }

    // Query-based placeholder resolution across all query keys and values, handling both forms.
    private static bool TryResolveInQuery(NameValueCollection queryParams, RequestProperty prop)
    {
        // Deterministic replaces using the known placeholder name in each value
        var resolved = false;

        // Keys are copied to a list before any value is written back in the loop.
        foreach (var key in queryParams.AllKeys.ToList())
        {
            // ParseQueryString gives a null key to a bare item with no '=', such as "?flag"; such
            // items are skipped.
            if (key is null)
            {
                continue;
            }

            var value = queryParams[key];
            if (string.IsNullOrEmpty(value))
            {
                continue;
            }

            var replaced = false;

            // Unlike the path step, both forms are replaced within the same value, and only values
            // are searched, never keys.
            foreach (var token in PlaceholderTokens(prop.Placeholder))
            {
                if (!value.Contains(token, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                // The value is inserted unescaped because the collection from ParseQueryString
                // URL-encodes keys and values when it is turned back into a string, whereas path
                // values have to be escaped at insertion.
                value = value.Replace(token, prop.Value, StringComparison.OrdinalIgnoreCase);
                replaced = true;
            }

            if (!replaced)
            {
                continue;
            }

            queryParams[key] = value;
            resolved = true;
        }

        // True when at least one key's value changed; every matching key is updated, not only the
        // first.
        return resolved;
    }

    // If a placeholder doesn't appear in the URL (path or query),
    // decide whether to fail (if locationHint is PATH) or default to query.
    private void AppendUnresolvedParameter(NameValueCollection queryParams, RequestProperty prop, string decodedPath)
    {
        // A property marked PATH (trimmed, in any case) is dropped with an error log rather than
        // sent as a query parameter, and the URL is still built without it.
        if (prop.ParameterLocation?.Trim().Equals("PATH", StringComparison.OrdinalIgnoreCase) == true)
        {
            _logger.LogError("PATH token not found for placeholder '{Placeholder}' in path '{Path}'", prop.Placeholder, decodedPath);
            return;
        }
        
        // The indexer overwrites any existing value for that key instead of adding a second one;
        // the key is the placeholder text as given, without normalisation.
        queryParams[prop.Placeholder] = prop.Value;
    }
    

    /// <summary>
    /// Throws on a blank template or a null property list, and JToken.Parse throws on template text
    /// that is not valid JSON. Properties with blank placeholders are ignored, and "name" and
    /// "[name]" share one value list, kept in the order the properties were supplied. Expansion
    /// must come before replacement so that cloned entries exist to take the extra values, and the
    /// sweep must come last so that it removes only what replacement left behind.
    /// </summary>
    public string BuildJsonRequestBody(string placeholderBody, IEnumerable<RequestProperty> properties)
    {
        if (string.IsNullOrWhiteSpace(placeholderBody))
            throw new ArgumentException("placeholderBody is null or empty", nameof(placeholderBody));

        if (properties == null)
            throw new ArgumentNullException(nameof(properties));

        // Map placeholder name → list of properties (supporting collections)
        var propertiesByPlaceholder = properties
            .Where(p => !string.IsNullOrWhiteSpace(p.Placeholder))
            .GroupBy(p => NormalizePlaceholder(p.Placeholder))
            .ToDictionary(
                g => g.Key,
                g => g.ToList(),
                StringComparer.OrdinalIgnoreCase);

        // Parse the template JSON; it is held in a property so that a template that is only one
        // placeholder string can be replaced too.
        var body = new JProperty("body", JToken.Parse(placeholderBody));
        var root = body.Value;
        
        // Normalize [ "[data.path]" ] → [ "data.path" ]
        root.NormalizeArrayTemplates(this);

        // First expand any array templates that currently have a single element
        // into multiple clones, one per value for the same placeholder name.
        ExpandCollections(root, propertiesByPlaceholder);

        // Track how many values per placeholder have been consumed for scalar fields.
        var usedProperties = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        // Walk and replace all placeholder tokens in order:
        //  - Arrays are order-preserving for matched elements by index
        //  - Within an object events, sibling placeholders also consume values by index
        ProcessToken(root, propertiesByPlaceholder, usedProperties);

        // Remove placeholders that were never replaced:
        //  - Strings: exact token
        //  - Arrays: elements that are still placeholder strings
        //  - Objects: properties whose value is still a placeholder string
        RemoveUnresolvedPlaceholders(root);

        // Render as canonical, single JSON block (not pretty-printed).
        return body.Value.ToString(Newtonsoft.Json.Formatting.None);
    }
    
    // Normalise raw placeholder text to a pure placeholder name, stripping one
    // surrounding pair of square brackets (e.g. [event_name] -> event_name).
    private static string NormalizePlaceholder(string? raw)
    {
        if (string.IsNullOrWhiteSpace(raw))
        {
            return string.Empty;
        }

        var trimmed = raw.Trim();

        // Only one pair of brackets is stripped and "[]" is kept as it is; for example " [[a]] "
        // becomes "[a]".
        if (trimmed.StartsWith("[") &&
            trimmed.EndsWith("]") &&
            trimmed.Length > 2)
        {
            return trimmed.Substring(1, trimmed.Length - 2);
        }

        return trimmed;
    }

    // Expand templates in place:
    //  - Any array whose first element is an object template containing
    //    placeholders gets cloned until it covers the largest value count.
    //  - Any array whose first element is a placeholder string with N values
    //    is resized to N entries.
    private void ExpandCollections(
        JToken token,
        Dictionary<string, List<RequestProperty>> propertiesByPlaceholder)
    {
        if (token == null)
        {
            return;
        }

        switch (token.Type)
        {
            case JTokenType.Object:
            {
                var obj = (JObject)token;
                // Iterate over a snapshot of the properties.
                foreach (var prop in obj.Properties().ToList())
                {
                    ExpandCollections(prop.Value, propertiesByPlaceholder);
                }

                break;
            }
            case JTokenType.Array:
            {
                var arr = (JArray)token;
                // An empty array has no template to copy.
                if (!arr.Any())
                {
                    break;
                }

                // If the first element is an object template, and that template contains
                // placeholders, expand to as many entries as properties exist.
                var firstElement = arr[0];

                // For object templates, sizing uses the largest value count among all bracket
                // placeholders anywhere inside the first element, nested ones included.
                if (firstElement.Type == JTokenType.Object)
                {
                    var placeholderNames = CollectPlaceholderNames(firstElement);
                    if (placeholderNames.Count > 0)
                    {
                        // Determine the maximum count of values across all placeholders
                        // used in this template object.
                        var maxPropertiesCount = 0;
                        // Names with no properties contribute nothing; if none match,
                        // maxPropertiesCount stays 0 and no clones are made.
                        foreach (var name in placeholderNames)
                        {
                            if (
                                propertiesByPlaceholder.TryGetValue(name, out var props) &&
                                props.Count > maxPropertiesCount)
                            {
                                maxPropertiesCount = props.Count;
                            }
                        }

                        // Ensure we have at least as many template clones as properties.
                        if (maxPropertiesCount > 1)
                        {
                            // Clones are appended after whatever the array already holds, so an
                            // array of k elements ends with k + max - 1 entries. For example, one
                            // template with values for [a] three times and [b] once gives three
                            // copies.
                            for (var index = 1; index < maxPropertiesCount; index++)
                            {
                                var clone = firstElement.DeepClone();
                                arr.Add(clone);
                            }
                        }
                    }

                    // Each element, clones included, is then expanded, so template arrays nested
                    // inside each copy are sized too.
                    foreach (var element in arr)
                    {
                        ExpandCollections(element, propertiesByPlaceholder);
                    }

                    break;
                }

                // Scalar array templates (e.g. ["[data.path]"]) also participate in
                // sizing: if a template element matches a placeholder that has N
                // values, expand the array to N entries, each initialised from
                // the same template element.
                if (firstElement.Type == JTokenType.String)
                {
                    var raw = firstElement.Value<string>();
                    // Only the first element is checked, and raw keeps its surrounding whitespace,
                    // so each copy carries the exact template text.
                    var name = ExtractPlaceholderNameOrNull(raw);
                    if (!string.IsNullOrEmpty(name) &&
                        propertiesByPlaceholder.TryGetValue(name, out var props) &&
                        props.Count > 1)
                    {
                        // Convert the array into one with props.Count entries,
                        // each pre-populated from the first element (the template).
                        arr.Clear();
                        // The Clear discards any other elements. A name with one value, or an
                        // unknown name, leaves the array as it is; for example ["[tag]"] with
                        // three tag values becomes three "[tag]" strings for ProcessToken to fill
                        // in order.
                        for (var i = 0; i < props.Count; i++)
                        {
                            var jv = new JValue(raw);
                            arr.Add(jv);
                        }
                    }
                }

                // No element is recursed into past this point, so arrays whose first element is
                // not an object are not searched for nested templates.
                break;
            }
            // No default
        }
    }

    // Gather all placeholder tokens used inside a JSON fragment (typically
    // a template object inside an array). Only string tokens of the form
    // "[name]" (after trim) are considered.
    private static HashSet<string> CollectPlaceholderNames(JToken token)
    {
        // The set is case-insensitive like the lookup dictionary, so [Name] and [name] count as
        // one name.
        var result = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        foreach (var node in token.DescendantsAndSelf())
        {
            if (node.Type != JTokenType.String)
            {
                continue;
            }

            var name = ExtractPlaceholderNameOrNull(node.Value<string>());
            if (!string.IsNullOrEmpty(name))
            {
                result.Add(name);
            }
        }

        return result;
    }

    // Return the inside of a "[ something ]" token, or null if not a placeholder token.
    private static string? ExtractPlaceholderNameOrNull(string? raw)
    {
        if (string.IsNullOrWhiteSpace(raw))
        {
            return null;
        }

        var trimmed = raw.Trim();
        // Only square brackets count here, so {name} is never a body placeholder. The inside is
        // not trimmed, so "[ a ]" gives " a ", which does not match a property named "a".
        if (trimmed.Length >= 3 &&
            trimmed.StartsWith("[") &&
            trimmed.EndsWith("]"))
        {
            return trimmed.Substring(1, trimmed.Length - 2);
        }

        return null;
    }

    // Walk the JSON tree and replace scalar placeholder values.
    // Rules:
    //  - Within any array, elements are visited in order (forward traversal).
    //  - Within a single object (event), sibling properties are visited in their
    //    original order, so [placeholder1], [placeholder2] naturally line up.
    //  - If there are more placeholders than properties for a given placeholder,
    //    scalar matches are removed rather than left as literal strings.
    private void ProcessToken(
        JToken token,
        Dictionary<string, List<RequestProperty>> propertiesByPlaceholder,
        Dictionary<string, int> usedProperties)
    {
        if (token == null)
        {
            return;
        }

        switch (token.Type)
        {
            case JTokenType.Object:
            {
                // Only objects that are direct array elements count as one event, and the flag is
                // read before any child is visited.
                var obj = (JObject)token;

                // Traverse children in object order (deterministic).
                // First detect whether THIS object is an element of an array.
                bool isEventObject = token.Parent is JArray;

                // The properties are copied first because replacement and removal change the
                // object during the loop.
                foreach (var prop in obj.Properties().ToList())
                {
                    ProcessToken(prop.Value, propertiesByPlaceholder, usedProperties);
                }
                
                // Once we finish a per-event object, treat it as "one event instance"
                // and clamp the per-placeholder indices to the available values.
                if (isEventObject)
                {
                    // Runs after every array-element object, each clone included, once that
                    // object's properties have taken their values.
                    BumpPlaceholderIndices(propertiesByPlaceholder, usedProperties);
                }

                break;
            }
            case JTokenType.Array:
            {
                // The array is copied first since children may be replaced or removed while it is
                // being walked.
                var arr = (JArray)token;
                // Forward traversal through the array
                foreach (var item in arr.ToList())
                {
                    ProcessToken(item, propertiesByPlaceholder, usedProperties);
                }

                break;
            }
            case JTokenType.String:
                ReplaceStringPlaceholder(
                    (JValue)token,
                    propertiesByPlaceholder,
                    usedProperties);
                break;
            default:
                // Non-container, non-string scalars are left untouched.
                break;
        }
    }

    // Scalar string placeholder replacements:
    //  - Only tokens that are exactly "[name]" are considered.
    //  - Each occurrence of "[name]" consumes the next value for 'name'.
    //  - When we've exhausted all values for a placeholder, we do NOT leave
    //    the raw "[name]" string in place: it is removed instead so that
    //    callers/models never see unresolved placeholders.
    private void ReplaceStringPlaceholder(
        JValue valueToken,
        Dictionary<string, List<RequestProperty>> propertiesByPlaceholder,
        Dictionary<string, int> usedProperties)
    {
        var raw = valueToken.Value<string>();
        if (string.IsNullOrEmpty(raw))
        {
            return;
        }

        // Only whole-string placeholders qualify after trimming; "Hi [name]" is left unchanged.
        var placeholder = ExtractPlaceholderNameOrNull(raw);

        // Unknown names are left here and removed later by the final sweep.
        if (string.IsNullOrEmpty(placeholder) ||
            !propertiesByPlaceholder.TryGetValue(placeholder, out var values) ||
            values.Count == 0)
        {
            return;
        }

        // The counter is shared across the whole document, so values go out in walk order.
        // Example: {"events":[{"n":"[n]","id":"[id]"}]} with n=A,B and id=1 is first expanded to
        // two objects. The first gets n "A" and id "1"; in the second, n gets "B" but id is
        // exhausted, so its "id" property is removed, giving
        // {"events":[{"n":"A","id":"1"},{"n":"B"}]}.
        var currentIndex = usedProperties.GetValueOrDefault(placeholder);
        if (currentIndex >= values.Count)
        {
            // We've already consumed all values for this placeholder. Do NOT
            // leave the raw token in the output - remove it so that
            // downstream systems never see literal placeholders.
            RemoveTokenSafely(valueToken);
            return;
        }

        RequestProperty prop = values[currentIndex];
        // The counter advances before the empty-value checks, so an empty value still uses up its
        // slot.
        usedProperties[placeholder] = currentIndex + 1;

        bool hasNilValue = string.IsNullOrEmpty(prop.Value);

        // If IsNilIncludedByDefault is not true and the value is nil/empty, remove the property entirely
        // so models see a missing property/defaults instead of a literal "[placeholder]".
        if (hasNilValue && prop.IsNilIncludedByDefault != true)
        {
            // Inside an array the element itself is dropped and the array shortens; inside an
            // object the whole property goes.
            RemoveTokenSafely(valueToken);
            return;
        }

        if (hasNilValue)
        {
            // No value available → JSON null signals intentional absence.
            valueToken.Replace(JValue.CreateNull());
            return;
        }

        var trimmed = prop.Value.Trim();

        // A trimmed value wrapped in braces or brackets that parses is inserted as a JSON
        // structure, so "[1,2]" becomes an array. Anything else, including "42" or "true", is
        // written as a string with its original spacing.
        if ((
                trimmed.StartsWith("{") && trimmed.EndsWith("}")
            ) ||
            (
                trimmed.StartsWith("[") && trimmed.EndsWith("]")
            )
           )
        {
            // Value looks like JSON
            if (IsValidJson(trimmed))
            {
                var parsed = JToken.Parse(trimmed);
                valueToken.Replace(parsed);
                return;
            }
        }

        valueToken.Replace(new JValue(prop.Value));
    }

    // Final sweep: remove any JSON strings that still look like placeholders.
    private void RemoveUnresolvedPlaceholders(JToken token)
    {
        if (token == null)
        {
            return;
        }

        // Objects or arrays emptied by this sweep are kept as {} or [].
        switch (token.Type)
        {
            case JTokenType.Object:
            {
                var obj = (JObject)token;
                // Children are cleaned before the check, and the properties are copied first since
                // prop.Remove changes the object.
                foreach (var prop in obj.Properties().ToList())
                {
                    RemoveUnresolvedPlaceholders(prop.Value);

                    // If the property value itself is still a placeholder string,
                    // remove the property.
                    if (prop.Value.Type == JTokenType.String &&
                        !string.IsNullOrEmpty(ExtractPlaceholderNameOrNull(prop.Value.Value<string>())))
                    {
                        prop.Remove();
                    }
                }

                break;
            }
            case JTokenType.Array:
            {
                var arr = (JArray)token;

                // First pass: recurse into children (objects and arrays will clean themselves)
                foreach (var item in arr.ToList())
                {
                    RemoveUnresolvedPlaceholders(item);
                }

                // Second pass: remove any scalar entries that still look like placeholders.
                for (var index = arr.Count - 1; index >= 0; index--)
                {
                    // Walking backwards keeps RemoveAt from shifting entries that have not been
                    // checked yet.
                    var item = arr[index];
                        
                    if (item.Type == JTokenType.String)
                    {
                        var name = ExtractPlaceholderNameOrNull(item.Value<string>());
                        if (!string.IsNullOrEmpty(name))
                        {
                            arr.RemoveAt(index);
                        }
                    }
                }

                break;
            }
            // No default
        }
    }

    // Identify whether an object contains only unresolved placeholder values
    // (used to drop whole nested objects that represent e.g. custom properties).
    private bool IsPureTemplateObject(JToken token)
    {
        if (token.Type != JTokenType.Object)
        {
            return false;
        }

        // Strings that are exact bracket placeholders, nested objects that pass this same test,
        // and arrays holding only such strings and objects let the scan continue; every other
        // value ends it with false.
        foreach (var prop in ((JObject)token).Properties())
        {
            switch (prop.Value.Type)
            {
                case JTokenType.String when ExtractPlaceholderNameOrNull(prop.Value.Value<string>()) != null:
                case JTokenType.Object when IsPureTemplateObject(prop.Value):
                case JTokenType.Array when prop.Value.All(item => IsPureTemplateObject(item) || (item.Type == JTokenType.String && ExtractPlaceholderNameOrNull(item.Value<string>()) != null)):
                    continue;
                default:
                    return false;
            }
        }

        // An object with no properties also returns true.
        return true;
    }

    // Remove a token from its parent, falling back to a no-op if the parent
    // cannot safely be removed.
    private void RemoveTokenSafely(JToken token)
    {
        try
        {
            // When the value sits in an object the whole property goes, so no key is left without
            // a value.
            if (token.Parent is JProperty parentProperty)
            {
                parentProperty.Remove();
            }
            else
            {
                // JToken.Remove throws when the token has no parent, and so does removing the
                // holding property of a template that is only one placeholder string; the catch
                // then leaves the token in place.
                token.Remove();
            }
        }
        catch
        {
            // If we fail to remove for some unexpected token arrangement we leave the token as-is.
        }
    }

    // Keep the per-placeholder usage counters between "event instances",
    // clamped to the number of available values.
    private void BumpPlaceholderIndices(
        Dictionary<string, List<RequestProperty>> propertiesByPlaceholder,
        Dictionary<string, int> usedProperties)
    {
        // Names that have not been used yet have no counter and stay without one, so their first
        // use still starts at index 0.
        foreach (var kv in propertiesByPlaceholder)
        {
            var placeholder = kv.Key;
            var values = kv.Value;

            if (usedProperties.TryGetValue(placeholder, out var current))
            {
                // If we still have more values left, keep the current position;
                // otherwise clamp at the end so subsequent placeholders
                // remain fully consumed and are removed rather than reused.
                usedProperties[placeholder] =
                    current < values.Count ? current : values.Count;
            }
        }
    }

    /// <summary>
    /// Any parse exception gives false, and the caller then inserts the text as a plain string.
    /// </summary>
    private static bool IsValidJson(string stringJson)
    {
        try
        {
            var obj = JToken.Parse(stringJson);
            return true;
        }
        catch (Exception ex)
        {
            return false;
        }
    }
}
