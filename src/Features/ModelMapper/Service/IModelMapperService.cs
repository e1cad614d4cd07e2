/*
 * Fills placeholder request bodies with property values and prepares API config block instances.
 */
using Obnonia.ApiConnector.Optimizely.Core.Models;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.ModelMapper.Service
{
    /// <summary>
    /// MapRequest is synchronous and works on text in and text out. SeedApiConfigBlockInstance is
    /// asynchronous, takes its ids as strings rather than Guids, needs the name of the request
    /// message parent model, and returns the seeded instance as JSON text.
    /// </summary>
    public interface IModelMapperService
    {
        /// <summary>
        /// Dynamically maps the requested properties into the placeholder Body
        /// </summary>
        /// <param name="placeholderBody">Empty body containing placeholders that will be populated</param>
        /// <param name="properties">The source values to map into the placeholder body</param>
        /// <returns>An enriched and populated Body with the source values</returns>
        string MapRequest(string placeholderBody, IEnumerable<RequestProperty> properties);

        /// <summary>
        /// Seeds the API config block instance by populating it with properties from the request configuration mapping
        /// </summary>
        /// <param name="requestConfigId">The ID of the request configuration</param>
        /// <param name="requestMappingId">The ID of the request configuration to request schema mapping</param>
        /// <param name="requestMessageParentModelName">The name of the request message parent model</param>
        /// <returns>JSON string representation of the seeded API config block instance</returns>
        Task<string> SeedApiConfigBlockInstance(string requestConfigId, string requestMappingId, string requestMessageParentModelName);
    }
}
