/*
 * Turns OpenAPI 3.x and Swagger 2.0 JSON descriptions into data the integration uses: a list of
 * path, method and operationId summaries, and, for one chosen operation, a flat list of parameter
 * and body properties with dotted placeholders plus an indented placeholder request body.
 * FetchEndpointDetailsFromSchema drives the per-operation work. It reads the non-body parameters,
 * reshapes either version's body into one content/media-type/schema form, and then passes that
 * schema to ResolveSchemaProperties and BuildPlaceholderBody. Both of those follow $ref pointers
 * through ResolveReference and receive the same root name and indexing flag, so the body's
 * bracketed strings use the same dotted paths as the property placeholders. The schema-parsing
 * methods first run the text through NormalizeJsonString. Storage calls go straight to the
 * repository, downloads go through Flurl with a fixed timeout, and the validators only check
 * top-level keys or parseable JSON, returning error lists instead of throwing.
 */
using Microsoft.EntityFrameworkCore.Metadata.Internal;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Obnonia.ApiConnector.Optimizely.Core.Common.Utility;
using Obnonia.ApiConnector.Optimizely.Core.Features.RestEndpoint.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.RestEndpoint.Repository;
using Obnonia.ApiConnector.Optimizely.Core.Features.RestSchema.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.RestSchema.Repository;
using Obnonia.ApiConnector.Optimizely.Core.Features.Property.Data.REST;
using Obnonia.ApiConnector.Optimizely.Shared.Extensions;
using Flurl.Http;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.RestSchema.Service
{
    /// <summary>
    /// Holds only the repository and logger, so no per-call state is shared and each schema text is
    /// parsed fresh on every call.
    /// </summary>
    public class RestSchemaService : IRestSchemaService
    {
        private readonly IRestSchemaRepository _repository;
        private readonly ILogger<RestSchemaService> _logger;
        /// <summary>
        /// Upper bound for operationIds generated in ParseOpenApiEndpoint; operationIds read from
        /// the document are kept at any length.
        /// </summary>
        private const int GeneratedOperationIdMaxLength = 100;

        public RestSchemaService(
            IRestSchemaRepository repository,
            ILogger<RestSchemaService> logger
        )
        {
            _repository = repository;
            _logger = logger;
        }

        /// <summary>
        /// The four storage methods below delegate directly to the repository with no checks of
        /// their own, so null ids, missing records and the modifiedBy value are handled there.
        /// </summary>
        public async Task<IEnumerable<RestSchemaResponseModel>> GetAllAsync()
        {
            return await _repository.GetAllAsync();
        }

        public async Task<RestSchemaResponseModel?> GetByIdAsync(string id)
        {
            return await _repository.GetByIdAsync(id);
        }

        public async Task<string?> SaveAsync(RestSchemaRequestModel model, string modifiedBy)
        {
            return await _repository.SaveAsync(model, modifiedBy);
        }

        public async Task<bool> DeleteAsync(string id, string modifiedBy)
        {
            return await _repository.DeleteAsync(id, modifiedBy);
        }

        /// <summary>
        /// Path lookup is exact and case-sensitive because JObject keys compare ordinally, while
        /// the method is lowercased first, so "POST" finds a "post" key. A missing path or method
        /// throws InvalidOperationException, which, like any other exception here, is logged and
        /// rethrown unchanged by the catch at the end.
        /// </summary>
        public async Task<EndpointSchemaResultDto> FetchEndpointDetailsFromSchema(string schemaContent, string endpointPath, string method, bool indexCollectionProperties)
        {
            try
            {
                // JObject.Parse throws on invalid JSON or on a root that is not an object, and
                // that exception reaches the catch below.
                schemaContent = schemaContent.NormalizeJsonString();
                var openApiDoc = JObject.Parse(schemaContent);
                //determine OpenAPI version
                var openApiVersion = openApiDoc["openapi"]?.ToString() ?? openApiDoc["swagger"]?.ToString() ?? "3.0";
                // Keeps only the major number with ".0" appended, e.g. "3.1.0" becomes "3.0",
                // Swagger "2.0" stays "2.0", and a document with neither key is treated as "3.0".
                var versionCode = openApiVersion.Split('.')[0];
                versionCode = versionCode + ".0";
                // Lowercased once here because the path-object lookup and every later method
                // comparison depend on it; OpenAPI method keys are lowercase.
                method = method.ToLowerInvariant();

                if (openApiDoc["paths"] is not JObject pathsObj || !pathsObj.ContainsKey(endpointPath))
                    throw new InvalidOperationException($"Path '{endpointPath}' not found in schema.");

                // A path item that is not an object, or that lacks the requested method, throws
                // here.
                if (pathsObj[endpointPath] is not JObject methodsObj || !methodsObj.ContainsKey(method))
                    throw new InvalidOperationException($"Method '{method}' not found under path '{endpointPath}'.");

                var operation = methodsObj[method] as JObject;
                var endpointProperties = new List<PropertyRequestDto>();

                // === Parameters (query, path, header, cookie) ===
                if (operation["parameters"] is JArray parameters)
                {
                    // Each non-body parameter becomes one entry whose name and placeholder are its
                    // own name with no prefix; locations are uppercased, so "query" is stored as
                    // "QUERY". A parameter given as a $ref is read from the component it points at.
                    foreach (var p in parameters.OfType<JObject>().Select(p => p["$ref"] is null ? p : ResolveReference(openApiDoc, p["$ref"].ToString()) as JObject ?? p))
                    {
                        var location = p["in"]?.ToString()?.ToUpperInvariant();
                        if (string.Equals(location, "BODY", StringComparison.OrdinalIgnoreCase)) continue; // handled later

                        var name = p["name"]?.ToString();
                        // A parameter without a required flag is treated as optional and so marked
                        // nullable.
                        var required = p["required"]?.ToObject<bool>() ?? false;
                        // OpenAPI 3.x keeps the type under schema, and Swagger 2.0 keeps it on the
                        // parameter itself; with neither, the entry's type falls back to "object".
                        var type = p["schema"]?["type"]?.ToString() ?? p["type"]?.ToString();

                        endpointProperties.Add(new Property.Data.REST.PropertyRequestDto
                        {
                            Name = name!,
                            Placeholder = name!,
                            Type = type ?? "object",
                            IsNullable = !required,
                            IsCollection = type == "array",
                            IsCollectionItem = false,
                            IsIncluded = false,
                            ParameterLocation = location,
                            TestValue = null
                        });
                    }
                }

                // === Request Body ===
                var placeholderBody = string.Empty;
                // Only these methods get body extraction; GET, DELETE and the others return just
                // their parameters with an empty PlaceholderBody.
                if (method == "POST".ToLowerInvariant() ||
                    method == "PUT".ToLowerInvariant() ||
                    method == "PATCH".ToLowerInvariant()
                )
                {
                    // Stays null when no usable body is found, which skips all body processing
                    // below and leaves PlaceholderBody empty.
                    JObject? requestBody = null;

                    // Reduces versionCode to major.minor; since it was already built as
                    // "<major>.0", it comes out the same, e.g. "3.0" stays "3.0".
                    if (!string.IsNullOrWhiteSpace(versionCode))
                    {
                        var tmp = versionCode.Split('.');
                        if (tmp.Length >= 2)
                        {
                            versionCode = $"{tmp[0]}.{tmp[1]}";
                        }
                    }

                    // A major version starting with 3 is handled as OpenAPI 3.x and one starting
                    // with 2 as Swagger 2.0; anything else logs a warning and leaves requestBody
                    // null, so no body fields are produced.
                    if (versionCode.StartsWith("3"))
                    {
                        // OpenAPI 3.0+
                        requestBody = operation["requestBody"] as JObject;
                        if (requestBody == null)
                        {
                            _logger.LogDebug($"No requestBody node found for {endpointPath} {method}");
                        }
                        else
                        {
                            // Try to find JSON-like content type dynamically
                            var contentNode = requestBody["content"] as JObject;
                            // An empty content object is treated like a missing one: requestBody
                            // is kept unreshaped, and the processing block below then logs that it
                            // has no valid content.
                            if (contentNode == null || !contentNode.HasValues)
                            {
                                _logger.LogDebug($"Request body has no 'content' for {endpointPath} {method}");
                            }
                            else
                            {
                                // Step 1: Find first key containing 'json'
                                var mediaType = contentNode.Properties().FirstOrDefault(p => p.Name.Contains("json", StringComparison.OrdinalIgnoreCase));

                                // Step 2: If no JSON, try x-www-form-urlencoded
                                if (mediaType == null)
                                {
                                    mediaType = contentNode.Properties()
                                        .FirstOrDefault(p => p.Name.Contains("x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase));
                                }

                                // Step 3: Otherwise, take the first content type in the dictionary
                                if (mediaType == null)
                                {
                                    mediaType = contentNode.Properties().FirstOrDefault();
                                }

                                if (mediaType == null)
                                {
                                    _logger.LogWarning($"No recognized media type under requestBody for {endpointPath} {method}");
                                }
                                else
                                {
                                    // If the chosen media type has no non-empty schema object, the
                                    // unreshaped requestBody goes on to the processing block
                                    // below.
                                    var mediaTypeSchema = mediaType.Value["schema"] as JObject;
                                    if (mediaTypeSchema == null || !mediaTypeSchema.HasValues)
                                    {
                                        _logger.LogDebug($"No schema found for content type '{mediaType.Name}' under {endpointPath} {method}");
                                    }
                                    else
                                    {
                                        // Keeps only the chosen media type under content and drops
                                        // description and required, so the selection below finds
                                        // exactly this entry; e.g. content holding
                                        // "application/xml" and "application/json" ends up holding
                                        // just "application/json".
                                        var normalized = new JObject();

                                        // Build a new structure that ResolveSchemaProperties understands
                                        normalized["content"] = new JObject
                                        {
                                            [mediaType.Name] = new JObject
                                            {
                                                ["schema"] = mediaTypeSchema
                                            }
                                        };

                                        requestBody = normalized;
                                    }
                                }
                            }
                        }
                    }

                    else if (versionCode.StartsWith("2"))
                    {
                        // Swagger 2.0
                        var bodyParam = (operation["parameters"] as JArray)?
                            .FirstOrDefault(p => string.Equals((string?)p["in"], "body", StringComparison.OrdinalIgnoreCase)) as JObject;

                        // Swagger 2.0 has no requestBody, so the first in:body parameter is
                        // wrapped into the 3.x shape under application/json and the same
                        // processing applies. If it has no schema, the later step logs that no
                        // schema node was found.
                        if (bodyParam is not null)
                        {
                            requestBody = new JObject
                            {
                                ["description"] = bodyParam["description"],
                                ["required"] = bodyParam["required"],
                                ["content"] = new JObject
                                {
                                    ["application/json"] = new JObject
                                    {
                                        ["schema"] = bodyParam["schema"]
                                    }
                                }
                            };
                        }
                        else
                        {
                            _logger.LogDebug($"No body parameter found for Swagger 2.0 endpoint {endpointPath} {method}");
                        }
                    }
                    else
                    {
                        _logger.LogWarning($"Unsupported or unknown OpenAPI version: {versionCode}");
                    }

                    // === Process Content (OpenAPI 3.0 or Swagger 2.0) ===
                    if (requestBody is not null)
                    {
                        // Both version branches arrive here with requestBody in
                        // content/media/schema form, or with the raw 3.x node when reshaping was
                        // skipped.
                        var contentNode = requestBody["content"] as JObject;

                        if (contentNode is not null && contentNode.HasValues)
                        {
                            // === Dynamically pick first JSON-like media type ===
                            var mediaType = contentNode.Properties().FirstOrDefault(p => p.Name.Contains("json", StringComparison.OrdinalIgnoreCase)
                                || p.Name.Contains("x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase))
                                ?? contentNode.Properties().FirstOrDefault();

                            if (mediaType is null)
                            {
                                _logger.LogWarning($"No recognizable content type found under requestBody for {endpointPath} {method}");
                            }
                            else
                            {
                                var mediaName = mediaType.Name;
                                // Both the media value and its schema must be objects; a schema
                                // holding only a $ref still qualifies because the reference is
                                // resolved later.
                                var schemaObj = (mediaType.Value as JObject)?["schema"] as JObject;

                                if (schemaObj is not null)
                                {
                                    // === Root node name resolution ===
                                    string rootName;
                                    var rawRef = schemaObj["$ref"]?.ToString();

                                    // A $ref root takes the lowercased last pointer segment, e.g.
                                    // "#/components/schemas/OrderLine" gives "orderline"; inline
                                    // schemas use ExtractRootName instead.
                                    if (!string.IsNullOrWhiteSpace(rawRef))
                                    {
                                        // Extract last part of the $ref and lowercase it
                                        rootName = rawRef.Split('/').Last().ToLowerInvariant();
                                    }
                                    else
                                    {
                                        // Use fallback logic based on operation ID or path
                                        rootName = ExtractRootName(operation, endpointPath);
                                    }

                                    // === Track all nested property paths ===
                                    var indexCollectionProps = indexCollectionProperties;
                                    // Body entries use "BODY" as their location, matching the
                                    // uppercased parameter locations, and the root name is the
                                    // first segment of every body placeholder, e.g.
                                    // "orderline.quantity".
                                    var resolvedProps = ResolveSchemaProperties(openApiDoc, schemaObj, rootName, "BODY", isArrayItem: false, indexCollectionProperties: indexCollectionProps);
                                    // Appended after the parameters, so parameter entries always
                                    // come first in Properties.
                                    endpointProperties.AddRange(resolvedProps);

                                    // === Only build placeholder body for POST/PUT/PATCH ===
                                    if (method.Equals("POST", StringComparison.OrdinalIgnoreCase) ||
                                        method.Equals("PUT", StringComparison.OrdinalIgnoreCase) ||
                                        method.Equals("PATCH", StringComparison.OrdinalIgnoreCase))
                                    {
                                        // Uses the same root and indexing flag as the property
                                        // list, so a string array named tags under root "product"
                                        // appears here as ["[product.tags[0]]"] and in the list as
                                        // placeholder "product.tags[0]".
                                        var bodyJson = BuildPlaceholderBody(openApiDoc, schemaObj, rootName, indexCollectionProps);
                                        placeholderBody = bodyJson.ToString(Formatting.Indented);

                                        _logger.LogInformation($"Placeholder body for {rootName}:\n{placeholderBody}");
                                    }
                                }
                                else
                                {
                                    _logger.LogWarning($"No 'schema' node found under content type '{mediaName}' for {endpointPath} {method}");
                                }
                            }
                        }
                        else
                        {
                            _logger.LogWarning($"Request body for {endpointPath} {method} has no valid 'content' object.");
                        }
                    }
                }

                // PlaceholderBody stays empty for methods without a body, for bodies without a
                // usable schema and for unknown versions.
                return new EndpointSchemaResultDto
                {
                    Properties = endpointProperties,
                    PlaceholderBody = placeholderBody
                };
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Failed to parse specific OpenAPI endpoint");
                throw;
            }
        }

        /// <summary>Builds a full placeholder JSON body recursively respecting nested objects and $ref.</summary>
        private JToken BuildPlaceholderBody(JObject openApiDoc, JObject schema, string prefix, bool indexCollectionProperties, HashSet<string> followedRefs = null)
        {
            // A $ref that resolves to an object is followed with the same prefix, unless it is
            // already being followed further up, as in a schema that holds itself. One that does
            // not resolve or refers back falls through to the checks below with the $ref node
            // itself, which normally has no type or properties and so ends in the fallback: a
            // single "[prefix]" string. Objects without properties and arrays whose items are not
            // an object also end in that fallback.
            if (schema["$ref"] is not null)
            {
                var refPath = schema["$ref"]!.ToString();
                var resolved = ResolveReference(openApiDoc, refPath) as JObject;
                if (resolved is not null && followedRefs?.Contains(refPath) != true)
                    return BuildPlaceholderBody(openApiDoc, resolved, prefix, indexCollectionProperties, new HashSet<string>(followedRefs ?? []) { refPath });
            }

            // Arrays: use 0-indexing for collection access
            if (schema["type"]?.ToString() == "array" && schema["items"] is JObject itemSchema)
            {
                // Use [0] for collection indexing, but keep track of parent collection for 1:N detection
                var indexedPrefix = indexCollectionProperties ? prefix + "[0]" : prefix;

                // If the item schema is a primitive (string/integer/etc.)
                if (!string.IsNullOrWhiteSpace(itemSchema["type"]?.ToString())
                    && itemSchema["$ref"] == null
                    && itemSchema["properties"] == null)
                {
                    // Primitive item arrays hold one placeholder string, e.g. prefix
                    // "product.tags" gives ["[product.tags[0]]"] with indexing and
                    // ["[product.tags]"] without it.
                    return new JArray($"[{indexedPrefix}]");
                }

                // Otherwise, treat as complex array
                return new JArray(BuildPlaceholderBody(openApiDoc, itemSchema, indexedPrefix, indexCollectionProperties, followedRefs));
            }

            // Object with properties
            if (schema["properties"] is JObject props)
            {
                // Each property value is either a bracketed placeholder or a nested build;
                // properties whose schema is not an object are left out of the body.
                var obj = new JObject();
                foreach (var prop in props.Properties())
                {
                    if (prop.Value is not JObject propSchema) continue;
                    var propType = propSchema["type"]?.ToString();

                    // Anything that is not object, array or $ref becomes "[prefix.name]",
                    // including untyped properties and anyOf/oneOf/allOf schemas without a type,
                    // e.g. "[product.price]".
                    if (propType != "object" && propType != "array" && propSchema["$ref"] == null)
                        obj[prop.Name] = $"[{prefix}.{prop.Name}]";
                    else
                        obj[prop.Name] = BuildPlaceholderBody(openApiDoc, propSchema, $"{prefix}.{prop.Name}", indexCollectionProperties, followedRefs);
                }

                return obj;
            }

            // Fallback
            return new JValue($"[{prefix}]");
        }

        /// <summary>Recursively resolves $ref, anyOf/allOf/oneOf, and nested collections.</summary>
        private List<PropertyRequestDto> ResolveSchemaProperties(
            JObject openApiDoc,
            JObject schema,
            string prefix,
            string parameterLocation,
            bool isArrayItem = false,
            bool indexCollectionProperties = true,  // Controls indexing behavior
            HashSet<string> followedRefs = null
        )
        {
            // Entries are appended in discovery order: combinator results first, then array or
            // object entries.
            var props = new List<PropertyRequestDto>();

            // === Handle $ref ===
            if (schema["$ref"] is not null)
            {
                // A resolved $ref replaces the schema entirely with the same prefix and flags, so
                // keys beside $ref are ignored; an unresolvable one, or one already followed further
                // up as in a schema that holds itself, continues with the $ref node itself and
                // usually yields no entries.
                var refPath = schema["$ref"]!.ToString();
                var resolved = ResolveReference(openApiDoc, refPath) as JObject;
                if (resolved is not null && followedRefs?.Contains(refPath) != true)
                    return ResolveSchemaProperties(openApiDoc, resolved, prefix, parameterLocation, isArrayItem, indexCollectionProperties, new HashSet<string>(followedRefs ?? []) { refPath });
            }

            // === Handle anyOf / oneOf / allOf ===
            foreach (var key in new[] { "anyOf", "oneOf", "allOf" })
            {
                // Every branch of anyOf, oneOf and allOf is resolved under the same prefix and
                // merged, keeping the first entry per placeholder, e.g. two oneOf variants that
                // both define id give a single "order.id". The schema then continues to the array
                // and object checks, whose entries are added without this de-duplication.
                if (schema[key] is JArray combos && combos.HasValues)
                {
                    foreach (var combo in combos.OfType<JObject>())
                    {
                        var subProps = ResolveSchemaProperties(openApiDoc, combo, prefix, parameterLocation, isArrayItem, indexCollectionProperties, followedRefs);
                        foreach (var sub in subProps)
                            if (!props.Any(r => r.Placeholder == sub.Placeholder))
                                props.Add(sub);
                    }
                }
            }

            // === Handle arrays (OpenAPI 2.0 and 3.0 style) ===
            if (schema["type"]?.ToString() == "array")
            {
                // An array without an object items node adds nothing here and falls through to the
                // properties check.
                if (schema["items"] is JObject itemSchema)
                {
                    // The entry name is the last dotted segment, e.g. "order.lines" gives "lines".
                    var name = prefix.Split('.').Last();

                    // === Add the array itself as a collection property ===
                    props.Add(new PropertyRequestDto
                    {
                        Name = name,
                        Placeholder = prefix,
                        Type = "collection",
                        IsNullable = false,
                        IsCollection = true,
                        IsCollectionItem = isArrayItem,
                        IsIncluded = false,
                        IsEditable = false,
                        ParameterLocation = parameterLocation,
                        TestValue = null
                    });

                    // === Build item property placeholder respecting indexing strategy ===
                    var itemPlaceholder = indexCollectionProperties ? $"{prefix}[0]" : prefix;

                    // Case 1: array of primitive values (e.g., array of UUIDs)
                    if (itemSchema.IsPrimitiveSchemaProperty())
                    {
                        // Primitive items get one editable entry at the item placeholder with the
                        // array's name, e.g. "order.tags" and "order.tags[0]" both named "tags".
                        props.Add(new PropertyRequestDto
                        {
                            Name = name,
                            Placeholder = itemPlaceholder,
                            Type = itemSchema["type"]?.ToString(),
                            IsNullable = false,
                            IsCollection = false,
                            IsCollectionItem = true,
                            IsIncluded = false,
                            IsEditable = true,
                            ParameterLocation = parameterLocation,
                            TestValue = null
                        });

                        return props;
                    }

                    // Case 2: array of complex types (objects or $refs)
                    var isComplex = itemSchema["$ref"] != null
                                    || itemSchema["properties"] != null
                                    || itemSchema["anyOf"] != null
                                    || itemSchema["oneOf"] != null
                                    || itemSchema["allOf"] != null;

                    // Every entry found inside the item schema, including entries for nested
                    // arrays, is rewritten as an editable collection item with IsCollection
                    // cleared, so only the outer collection entry in this result keeps
                    // IsCollection true. Example: "order.lines" plus "order.lines[0].sku".
                    if (isComplex)
                    {
                        var nestedProps = ResolveSchemaProperties(openApiDoc, itemSchema, itemPlaceholder, parameterLocation, isArrayItem: true, indexCollectionProperties, followedRefs);
                        foreach (var p in nestedProps)
                        {
                            p.IsCollection = false;
                            p.IsCollectionItem = true;
                            p.IsEditable = true;
                        }
                        props.AddRange(nestedProps);
                        return props;
                    }

                    // Case 3: Handle *other primitive or named* item types
                    if (!itemSchema.IsPrimitiveSchemaProperty() && !isComplex)
                    {
                        // Reached only for items that are neither primitive nor complex; an entry
                        // is added only if the item has a type, and unlike the primitive case it
                        // is flagged as both collection and collection item.
                        var type = itemSchema["type"]?.ToString();
                        if (!string.IsNullOrWhiteSpace(type))
                        {
                            props.Add(new PropertyRequestDto
                            {
                                Name = prefix.Split('.').Last(),
                                Placeholder = itemPlaceholder,
                                Type = type,
                                IsNullable = false,
                                IsCollection = true,
                                IsCollectionItem = true,
                                IsIncluded = false,
                                ParameterLocation = parameterLocation,
                                TestValue = null,
                                IsEditable = true
                            });
                        }
                    }

                    return props;
                }
            }

            // === Handle object schema ===
            if (schema["properties"] is JObject objProps)
            {
                // Names listed in required become non-nullable; with no required list, every
                // primitive property is nullable.
                var required = schema["required"]?.ToObject<List<string>>() ?? new List<string>();

                foreach (var prop in objProps.Properties())
                {
                    var propSchema = prop.Value as JObject;
                    var currentPrefix = prefix + "." + prop.Name;

                    // Array properties are handed whole to the array branch above with isArrayItem
                    // false and skip the rest of the loop body.
                    var isArray = propSchema?["type"]?.ToString() == "array";
                    if (isArray)
                    {
                        // Recursively handle arrays properly
                        var arrayProps = ResolveSchemaProperties(openApiDoc, propSchema!, currentPrefix, parameterLocation, false, indexCollectionProperties, followedRefs);
                        props.AddRange(arrayProps);
                        continue;
                    }

                    var isRequired = required.Contains(prop.Name);
                    // The type falls back to "object" for $ref properties and to "unknown"
                    // otherwise, including when the property value is not an object.
                    var type = propSchema?["type"]?.ToString() ?? (propSchema?["$ref"] != null ? "object" : "unknown");

                    // Add base property first (before recursing)
                    if (propSchema.IsPrimitiveSchemaProperty())
                    {
                        // Only properties the extension treats as primitive get an entry of their
                        // own; the others appear only through their nested entries from the step
                        // below.
                        props.Add(new PropertyRequestDto
                        {
                            Name = prop.Name,
                            Placeholder = currentPrefix,
                            Type = type,
                            IsNullable = !isRequired,
                            IsCollection = isArray,
                            IsCollectionItem = isArrayItem,
                            IsIncluded = false,
                            ParameterLocation = parameterLocation,
                            TestValue = null,
                            IsEditable = true,
                        });
                    }

                    // Handle nested structures
                    if (isArray)
                    {
                        var nested = ResolveSchemaProperties(openApiDoc, propSchema!, currentPrefix, parameterLocation, isArrayItem, indexCollectionProperties, followedRefs);
                        props.AddRange(nested);
                    }
                    else if (propSchema is not null)
                    {
                        // Nested object, $ref and combinator schemas recurse with the dotted
                        // prefix and reset isArrayItem to false. Their entries are then forced
                        // editable, including nested collection entries that the array branch
                        // creates as non-editable.
                        if (propSchema["$ref"] is not null
                            || propSchema["properties"] is not null
                            || propSchema["anyOf"] is not null
                            || propSchema["oneOf"] is not null
                            || propSchema["allOf"] is not null)
                        {
                            var nested = ResolveSchemaProperties(openApiDoc, propSchema, currentPrefix, parameterLocation, false, indexCollectionProperties, followedRefs);

                            foreach (var p in nested)
                            {
                                if (!p.IsEditable)
                                    p.IsEditable = true;
                            }

                            props.AddRange(nested);
                        }
                    }
                }
            }

            return props;
        }

        /// <summary>Resolves full JSON pointer reference like #/components/schemas/Product.</summary>
        private JToken? ResolveReference(JObject doc, string refPath)
        {
            // Only local pointers starting with "#/" resolve; external or empty refs return null,
            // which callers treat as unresolved.
            if (string.IsNullOrWhiteSpace(refPath) || !refPath.StartsWith("#/"))
                return null;

            // Segments are used as literal keys, e.g. "#/components/schemas/Product" walks
            // components, schemas and then Product; a missing segment stops the walk and returns
            // null.
            var path = refPath[2..].Split('/');
            JToken? current = doc;
            foreach (var segment in path)
            {
                current = current?[segment];
                if (current is null) break;
            }
            return current;
        }

        /// <summary>Determines the root name for a POST body based on operationId or last path segment.</summary>
        private string ExtractRootName(JObject operation, string endpointPath)
        {
            // Try operationId first, using its last '_' or '-' separated part
            var operationId = operation["operationId"]?.ToString();
            // Keeps the last part after splitting on '_' and '-', lowercased, e.g.
            // "orders_create-lineItem" gives "lineitem".
            if (!string.IsNullOrWhiteSpace(operationId))
            {
                var parts = operationId.Split(new[] { '_', '-' });
                var name = parts.LastOrDefault()?.Trim();
                return name?.ToLowerInvariant() ?? "body";
            }

            // Fallback: use last segment of the path
            var lastSegment = endpointPath.Trim('/').Split('/').LastOrDefault();
            // The path fallback is not lowercased and may be a template segment, e.g.
            // "/api/orders/{id}" gives "{id}" and "/api/orders/" gives "orders"; "body" is used
            // only when the path is empty or consists only of slashes.
            if (!string.IsNullOrWhiteSpace(lastSegment))
                return lastSegment;

            // Absolute fallback
            return "body";
        }

        /// <summary>
        /// Lists one summary per HTTP operation; null or empty text throws ArgumentException before
        /// the try, so it is not logged.
        /// </summary>
        public async Task<List<RestEndpointRequestSummaryDto>> GetRestApiSchemaEndpointsAsync(string schemaContent)
        {
            if (string.IsNullOrEmpty(schemaContent))
                throw new ArgumentException("Schema content cannot be null or empty.", nameof(schemaContent));

            try
            {
                // Normalize content (trim BOM, unwrap weird escaping)
                schemaContent = schemaContent.NormalizeJsonString();

                var schemaObject = JObject.Parse(schemaContent);
                var endpoints = new List<RestEndpointRequestSummaryDto>();

                // A document without a paths object yields an empty list instead of an error.
                var pathsObject = schemaObject["paths"] as JObject;
                if (pathsObject != null)
                {
                    foreach (var pathItem in pathsObject)
                    {
                        var path = pathItem.Key;
                        var pathObject = pathItem.Value as JObject;

                        foreach (var methodItem in pathObject)
                        {
                            var httpMethod = methodItem.Key;
                            // Skips path-item keys that are not operations, such as parameters,
                            // summary or servers; the check ignores case.
                            if (!IsHttpMethod(httpMethod))
                                continue;

                            var operation = methodItem.Value as JObject;
                            // The method is uppercased in the summary, e.g. "get" becomes "GET",
                            // and that uppercase form also feeds any generated operationId before
                            // it is lowercased.
                            var endpoint = ParseOpenApiEndpoint(path, httpMethod.ToUpper(), operation);
                            endpoints.Add(endpoint);
                        }
                    }
                }

                return endpoints;
            }
            catch (JsonReaderException ex)
            {
                // Malformed JSON is wrapped in InvalidOperationException; all other failures are
                // rethrown as they are.
                _logger.LogError(ex, "Invalid JSON format in OpenAPI schema");
                throw new InvalidOperationException("Invalid JSON format in OpenAPI schema.", ex);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Failed to get OpenAPI schema endpoints");
                throw;
            }
        }

        /// <summary>
        /// Flurl's WithTimeout takes seconds, so the download is limited to 30 seconds. Credentials
        /// are added only when both authMethod and authToken are non-blank, and the method name is
        /// trimmed and compared ignoring case.
        /// </summary>
        public async Task<string?> LoadFromUrlAsync(string schemaUrl, string? authMethod = null, string? authToken = null)
        {
            try
            {
                var request = schemaUrl
                    .WithTimeout(30);

                // Add authentication if provided
                if (!string.IsNullOrWhiteSpace(authMethod) && !string.IsNullOrWhiteSpace(authToken))
                {
                    // "bearer" sends the token as an Authorization Bearer header; "apikey" sends
                    // it in an X-API-Key header.
                    if (authMethod.Trim().ToLowerInvariant() == "bearer")
                    {
                        request = request.WithOAuthBearerToken(authToken);
                    }
                    else if (authMethod.Trim().ToLowerInvariant() == "apikey")
                    {
                        request = request.WithHeader("X-API-Key", authToken);
                    }
                    else
                    {
                        // An unknown method only logs a warning, and the request still goes out
                        // without credentials.
                        _logger.LogWarning("Unknown authentication method: {AuthMethod}", authMethod);
                    }
                }

                // Returns the body as text without checking its format.
                return await request.GetStringAsync();
            }
            catch (FlurlHttpException httpEx)
            {
                // Flurl raises FlurlHttpException for non-success statuses; the response text is
                // read only for the log, and then the original exception is rethrown.
                var response = await httpEx.GetResponseStringAsync();
                _logger.LogError(httpEx, "HTTP error fetching schema from URL: {SchemaUrl}, Response: {Response}", schemaUrl, response);
                throw;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Failed to fetch schema from URL: {SchemaUrl}", schemaUrl);
                throw;
            }
        }

        /// <summary>
        /// Classifies the text first and then dispatches: openapi and swagger share one check and
        /// jsonschema has another. Anything else, including "Invalid" for unparseable text and
        /// "Unknown", returns IsValid false with e.g. "Unsupported schema type: Invalid".
        /// </summary>
        public async Task<(bool IsValid, List<string> Errors)> ValidateSchemaAsync(string schemaContent)
        {
            var schemaType = DetermineSchemaType(schemaContent);
            var errors = new List<string>();

            try
            {
                switch (schemaType.ToLowerInvariant())
                {
                    case "openapi" or "swagger":
                        return ValidateOpenApiSchema(schemaContent);
                    case "jsonschema":
                        return ValidateJsonSchema(schemaContent);
                    default:
                        errors.Add($"Unsupported schema type: {schemaType}");
                        return (false, errors);
                }
            }
            catch (Exception ex)
            {
                errors.Add($"Validation error: {ex.Message}");
                return (false, errors);
            }
        }

        /// <summary>
        /// A response counts as valid when it is non-blank and parses as a JSON object. A top-level
        /// array such as "[1,2]" or a bare value fails with an "Invalid JSON response" message,
        /// because JObject.Parse accepts only objects.
        /// </summary>
        public async Task<(bool IsValid, List<string> Errors)> ValidateResponseAsync(string schemaId, string endpoint, string method, string responseContent)
        {
            var errors = new List<string>();

            try
            {
                // Simple validation - ensure response is valid JSON if schema expects JSON
                if (string.IsNullOrWhiteSpace(responseContent))
                {
                    errors.Add("Response content is empty");
                    return (false, errors);
                }

                // Try to parse as JSON
                try
                {
                    JObject.Parse(responseContent);
                    return (true, errors);
                }
                catch (JsonException ex)
                {
                    errors.Add($"Invalid JSON response: {ex.Message}");
                    return (false, errors);
                }
            }
            catch (Exception ex)
            {
                errors.Add($"Response validation error: {ex.Message}");
                return (false, errors);
            }
        }

        /// <summary>
        /// Checks keys in a fixed order, ignoring case for the first three: a document with both
        /// openapi and swagger reports "OpenApi", and one with only paths is still treated as
        /// "OpenApi". Parse failures return "Invalid" instead of throwing.
        /// </summary>
        private static string DetermineSchemaType(string schemaContent)
        {
            try
            {
                schemaContent = schemaContent.NormalizeJsonString();

                var jObject = JObject.Parse(schemaContent);

                if (jObject.TryGetValue("openapi", StringComparison.OrdinalIgnoreCase, out _))
                    return "OpenApi";

                if (jObject.TryGetValue("swagger", StringComparison.OrdinalIgnoreCase, out _))
                    return "Swagger";

                if (jObject.TryGetValue("$schema", StringComparison.OrdinalIgnoreCase, out _))
                    return "JsonSchema";

                if (jObject.ContainsKey("paths"))
                    return "OpenApi"; // Fallback check

                return "Unknown";
            }
            catch
            {
                return "Invalid";
            }
        }

        /// <summary>
        /// Compares against the seven listed methods, ignoring case; any other key, such as
        /// "trace", returns false.
        /// </summary>
        private bool IsHttpMethod(string method)
        {
            return new[] { "get", "post", "put", "delete", "patch", "head", "options" }
                .Contains(method.ToLowerInvariant());
        }

        private RestEndpointRequestSummaryDto ParseOpenApiEndpoint(string path, string method, JObject operation)
        {
            var operationId = operation["operationId"]?.ToString();
            
            // An operationId from the document is kept unchanged; a missing or blank one is
            // generated from the method and path.
            if (string.IsNullOrWhiteSpace(operationId))
            {
                // Generate operationId from HTTP method and path
                // Clean up the path by removing leading/trailing slashes and replacing special characters
                var cleanPath = path.Trim('/')
                    .Replace("{", "")
                    .Replace("}", "")
                    .Replace("/", "-")
                    .Replace("\\", "-");
                
                // Braces are dropped and slashes become dashes, e.g. "POST" and
                // "/users/{id}/roles" give "post_users-id-roles"; the result is then cut to the
                // first 100 characters if longer.
                operationId = $"{method}_{cleanPath}".ToLowerInvariant();
                
                // Ensure it doesn't exceed database constraints
                if (operationId.Length > RestSchemaService.GeneratedOperationIdMaxLength)
                    operationId = operationId.Substring(0, RestSchemaService.GeneratedOperationIdMaxLength);
            }
            
            var endpoint = new RestEndpointRequestSummaryDto
            {
                Path = path,
                Method = method,
                OperationId = operationId
            };

            return endpoint;
        }

        /// <summary>
        /// Checks only that the top-level version, info and paths keys exist, each missing key
        /// adding its own error, so a bare "{}" returns three errors. Keys are matched with exact
        /// case here.
        /// </summary>
        private (bool IsValid, List<string> Errors) ValidateOpenApiSchema(string content)
        {
            var errors = new List<string>();

            try
            {
                content = content.NormalizeJsonString();

                var schema = JObject.Parse(content);

                if (schema["openapi"] == null && schema["swagger"] == null)
                    errors.Add("Missing OpenAPI or Swagger version");

                if (schema["info"] == null)
                    errors.Add("Missing info section");

                if (schema["paths"] == null)
                    errors.Add("Missing paths section");

                return (errors.Count == 0, errors);
            }
            catch (JsonException ex)
            {
                errors.Add($"Invalid JSON: {ex.Message}");
                return (false, errors);
            }
        }

        /// <summary>
        /// Passes whenever a top-level $schema key exists; neither its value nor the rest of the
        /// document is examined.
        /// </summary>
        private (bool IsValid, List<string> Errors) ValidateJsonSchema(string content)
        {
            var errors = new List<string>();

            try
            {
                content = content.NormalizeJsonString();

                var schema = JObject.Parse(content);

                if (schema["$schema"] == null)
                    errors.Add("Missing $schema property");

                return (errors.Count == 0, errors);
            }
            catch (JsonException ex)
            {
                errors.Add($"Invalid JSON: {ex.Message}");
                return (false, errors);
            }
        }

        /// <summary>
        /// Builds a sample object from a schema's direct properties only; any exception, such as an
        /// example that cannot convert to its declared type, makes the whole result "{}".
        /// </summary>
        private string GenerateJsonTemplate(JToken schema)
        {
            try
            {
                var template = new JObject();

                if (schema[("properties")] is JObject properties)
                {
                    foreach (var prop in properties)
                    {
                        var propName = prop.Key;
                        var propSchema = prop.Value;
                        var type = propSchema["type"]?.ToString();

                        template[propName] = GenerateValueForType(type, propSchema);
                    }
                }

                return template.ToString();
            }
            catch
            {
                return "{}";
            }
        }

        /// <summary>
        /// Uses the property's example when present, otherwise the fixed defaults "string", 0.0, 0
        /// or false. Arrays are always empty, and an object becomes its template's JSON text stored
        /// as a string value, not as a nested object. An unrecognized or missing type returns null.
        /// </summary>
        private JToken GenerateValueForType(string type, JToken schema)
        {
            return type?.ToLowerInvariant() switch
            {
                "string" => schema["example"]?.ToString() ?? "string",
                "number" => schema["example"]?.ToObject<double>() ?? 0.0,
                "integer" => schema["example"]?.ToObject<int>() ?? 0,
                "boolean" => schema["example"]?.ToObject<bool>() ?? false,
                "array" => new JArray(),
                "object" => GenerateJsonTemplate(schema),
                _ => null!
            };
        }
    }
}
