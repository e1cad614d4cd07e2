/*
 * JSON helpers over Newtonsoft token trees: a depth-first walk, an in-place pass that shrinks
 * template arrays, an emptiness test, and a check of whether a JSON-schema node describes a
 * primitive value. NormalizeArrayTemplates guards each node with IsEmptyToken and asks the
 * supplied RestModelMapperService whether an array's first element is a pure template.
 * IsPrimitiveSchemaProperty recurses into array item schemas and ends in IsPrimitiveType.
 */
using Newtonsoft.Json.Linq;
using Obnonia.ApiConnector.Optimizely.Core.Features.ModelMapper.Service.REST;

namespace Obnonia.ApiConnector.Optimizely.Core.Common.Utility
{
    public static class JsonExtensions
    {
        /// <summary>
        /// Yields the token and then each child's subtree in order, so for {"a":[1]} it yields the
        /// object, the property a, the array and then 1.
        /// </summary>
        public static IEnumerable<JToken> DescendantsAndSelf(this JToken token)
        {
            yield return token;

            foreach (var child in token.Children())
            {
                foreach (var item in child.DescendantsAndSelf())
                {
                    yield return item;
                }
            }
        }

        public static void NormalizeArrayTemplates(
            this JToken token,
            RestModelMapperService mapper)
        {
            // The guard runs on every recursive call, so an empty descendant also throws: an empty
            // nested object or array, a blank string, or a JSON null property value.
            if (token.IsEmptyToken())
                throw new ArgumentException("JSON token is empty", nameof(token));

            // Object → traverse children
            if (token.Type == JTokenType.Object)
            {
                foreach (var prop in ((JObject)token).Properties().ToList())
                {
                    NormalizeArrayTemplates(prop.Value, mapper);
                }

                return;
            }

            // Array handling
            if (token.Type == JTokenType.Array)
            {
                var arr = (JArray)token;
                // A single-element array is only walked. Only arrays with two or more elements are
                // candidates for collapsing.
                if (arr.Count <= 1)
                {
                    foreach (var item in arr)
                        NormalizeArrayTemplates(item, mapper);
                }
                else
                {
                    var template = arr[0];

                    // When the first element is a pure template, the array is cleared and that
                    // element is added back alone, so [T, x, y] becomes [T]. The loop below then
                    // walks whatever remains.
                    if (mapper.IsPureTemplate(template))
                    {
                        arr.RemoveAll();
                        arr.Add(template);
                    }
                    // multi-item array → traverse all elements
                    foreach (var item in arr)
                        NormalizeArrayTemplates(item, mapper);
                }
            }

            // Other types (string, number, boolean, null) → nothing to do
        }

        /// <summary>
        /// Null, JSON null, an object without properties, an array without elements, and an empty
        /// or whitespace string all count as empty. Numbers and booleans never do, so 0 and false
        /// are not empty.
        /// </summary>
        public static bool IsEmptyToken(this JToken? token)
        {
            if (token == null)
                return true;

            return token.Type switch
            {
                JTokenType.Object => !((JObject)token).Properties().Any(),
                JTokenType.Array => !((JArray)token).Any(),
                JTokenType.String => string.IsNullOrWhiteSpace(token.Value<string>()),
                JTokenType.Null => true,
                _ => false
            };
        }

        public static bool IsPrimitiveSchemaProperty(this JObject? jsonObject)
        {
            if (jsonObject == null)
                return false;

            // Handle array types first
            var typeValue = jsonObject["type"]?.ToString();

            // An array node takes its answer from its items schema. {type: array, items: {type:
            // string}} is primitive, while missing items, non-object items or items holding $ref
            // are not.
            if (typeValue == "array")
            {
                if (jsonObject["items"] is not JObject items)
                    return false;

                return IsPrimitiveSchemaProperty(items); // recurse into items
            }

            // $ref means object reference → not primitive
            if (jsonObject["$ref"] != null)
                return false;

            // Check type
            var selfType = jsonObject["type"]?.ToString();

            // A node with no type, or a blank one, is treated as not primitive.
            if (string.IsNullOrWhiteSpace(selfType))
                return false;

            return IsPrimitiveType(selfType);
        }

        /// <summary>
        /// The match is case-sensitive on lowercase names only, so "String" returns false.
        /// </summary>
        private static bool IsPrimitiveType(string type)
        {
            return type switch
            {
                "string" => true,
                "integer" => true,
                "number" => true,
                "boolean" => true,
                "null" => true,
                _ => false
            };
        }
    }
}
