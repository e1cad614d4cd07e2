/*
 * Calls an outside API identified by a request configuration Id and returns the response text
 * wrapped in DataResponse. One overload takes only the Id. The other also takes property values,
 * an optional RequestTransformDelegate applied to the request message before sending, and a
 * snapshot switch that defaults to on.
 */
using Obnonia.ApiConnector.Optimizely.Core.Features.ApiClient.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.RequestTransform;
using Obnonia.ApiConnector.Optimizely.Core.Models;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.ApiClient.Service
{
    public interface IApiClientService
    {
        /// <summary>
        /// Calls an API with the specified request configuration Id
        /// </summary>
        Task<DataResponse<string>> CallApiAsync(Guid requestConfigId);

        /// <summary>
        /// Calls an API with the specified request configuration Id and properties
        /// </summary>
        /// <param name="requestConfigId">The ID of the request configuration to use</param>
        /// <param name="properties">The request properties to use for the API call</param>
        /// <param name="transformDelegate">Optional delegate to transform the request message before sending</param>
        /// <param name="enableSnapshot">True to create snapshot, otherwise false</param>
        Task<DataResponse<string>> CallApiAsync(Guid requestConfigId, IEnumerable<RequestProperty> properties, RequestTransformDelegate? transformDelegate = null, bool enableSnapshot = true);
    }
}
