/*
 * Converts a verb, given either as text or as a RestHttpVerb value, into the matching HttpMethod
 * for GET, POST, PUT, DELETE and PATCH.
 */
using Obnonia.ApiConnector.Optimizely.Core.Common.Enums;

namespace Obnonia.ApiConnector.Optimizely.Core.Common.Utility
{
    public static class HttpMethodExtensions
    {
        public static HttpMethod ToHttpMethod(this string verb)
        {
            // Null or whitespace text throws ArgumentNullException. Other text is trimmed and
            // upper-cased first, so " post " maps to Post, while "HEAD" throws
            // InvalidOperationException.
            if (string.IsNullOrWhiteSpace(verb))
                throw new ArgumentNullException(nameof(verb));

            return verb.Trim().ToUpperInvariant() switch
            {
                "GET" => HttpMethod.Get,
                "POST" => HttpMethod.Post,
                "PUT" => HttpMethod.Put,
                "DELETE" => HttpMethod.Delete,
                "PATCH" => HttpMethod.Patch,
                _ => throw new InvalidOperationException($"Unsupported HTTP method: {verb}")
            };
        }

        public static HttpMethod ToHttpMethod(this RestHttpVerb verb)
        {
            // A value outside the five named members, such as the default 0, falls through to the
            // throwing branch.
            return verb switch
            {
                RestHttpVerb.GET => HttpMethod.Get,
                RestHttpVerb.POST => HttpMethod.Post,
                RestHttpVerb.PUT => HttpMethod.Put,
                RestHttpVerb.DELETE => HttpMethod.Delete,
                RestHttpVerb.PATCH => HttpMethod.Patch,
                _ => throw new InvalidOperationException($"Unsupported HTTP method: {verb}")
            };
        }
    }
}
