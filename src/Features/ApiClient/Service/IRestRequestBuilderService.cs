/*
 * Assembles the parts of a REST call from RequestProperty values. The body is built either freely
 * or by filling a template, the URL gets its path placeholders substituted, and a query string and
 * a header dictionary are produced. BuildJsonRequestAsync uses the HTTP method, POST unless given,
 * to decide placement, and ExtractHeadersAsync can filter security headers by auth method.
 * BuildUrlWithPathParameters is the only synchronous member.
 */
using Obnonia.ApiConnector.Optimizely.Core.Models;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.ApiClient.Service;

/// <summary>
/// Each member takes the same kind of property collection, so one set of values can feed the body,
/// path, query and headers of a single call. Templates and URLs mark placeholders in braces, as in
/// {checkoutDate}.
/// </summary>
public interface IRestRequestBuilderService
{
    /// <summary>
    /// Builds a JSON request payload from REST request properties
    /// </summary>
    /// <param name="properties">Collection of REST request properties</param>
    /// <param name="httpMethod">HTTP method to determine placement</param>
    /// <returns>JSON string representation of the request</returns>
    Task<string> BuildJsonRequestAsync(IEnumerable<RequestProperty> properties, string httpMethod = "POST");
        
    /// <summary>
    /// Builds a JSON request payload from a pre-configured template, replacing placeholders with values
    /// </summary>
    /// <param name="template">JSON template with placeholders like {checkoutDate}</param>
    /// <param name="properties">Collection of REST request properties to replace placeholders</param>
    /// <returns>JSON string with placeholders replaced by actual values</returns>
    Task<string> BuildJsonRequestFromTemplateAsync(string template, IEnumerable<RequestProperty> properties);
        
    /// <summary>
    /// Builds an URL with path parameters from REST request properties
    /// </summary>
    /// <param name="baseUrl">Base URL including path template with placeholders</param>
    /// <param name="properties">Collection of REST request properties</param>
    /// <returns>URL with path parameters substituted</returns>
    string BuildUrlWithPathParameters(string baseUrl, IEnumerable<RequestProperty> properties);

    /// <summary>
    /// Builds query string from REST request properties
    /// </summary>
    /// <param name="properties">Collection of REST request properties</param>
    /// <returns>Query string</returns>
    Task<string> BuildQueryStringAsync(IEnumerable<RequestProperty> properties);

    /// <summary>
    /// Extracts headers from REST request properties
    /// </summary>
    /// <param name="properties">Collection of REST request properties</param>
    /// <param name="authMethod">Optional auth method reference for filtering security headers</param>
    /// <returns>Dictionary of headers</returns>
    Task<Dictionary<string, string>> ExtractHeadersAsync(IEnumerable<RequestProperty> properties, string authMethod = null);
}
