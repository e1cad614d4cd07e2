using Obnonia.ApiConnector.Optimizely.Core.Models;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.ModelMapper.Service.REST
{
    /// <summary>
    /// Contract for building REST request payloads and URLs from Optimizely property mappings.
    /// </summary>
    public interface IRestModelMapperService
    {
        /// <summary>
        /// Substitutes property placeholder tokens in a raw JSON body string using the provided property values.
        /// </summary>
        /// <param name="placeholderBody">The raw JSON body containing placeholder tokens that reference property IDs.</param>
        /// <param name="properties">The resolved request properties whose values will replace the placeholders.</param>
        /// <returns>A JSON string with all recognised placeholders replaced by their corresponding property values.</returns>
        string BuildJsonRequestBody(string placeholderBody, IEnumerable<RequestProperty> properties);

        /// <summary>
        /// Appends Optimizely property parameter entries as query-string parameters to the given base URL.
        /// Body-type properties are excluded; each included property is added as a URI-escaped key=value pair.
        /// </summary>
        /// <param name="baseUrl">The base URL (without query string) to which the parameters will be appended using '?' or '&amp;' as appropriate.</param>
        /// <param name="properties">The resolved request properties to encode as query parameters. Properties that are body type or have a null value are skipped.</param>
        /// <returns>The base URL with all eligible property parameters appended as URI-escaped query-string key=value pairs.</returns>
        string BuildUrlWithParameters(string baseUrl, IEnumerable<RequestProperty> properties);
    }
}
