using Obnonia.ApiConnector.Optimizely.Core.Entities;
using Obnonia.ApiConnector.Optimizely.Core.Features.ApiClient.Data;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.ApiClient.Service
{
    using ApiConfig = Obnonia.ApiConnector.Optimizely.Core.Entities.ApiConfig;
    /// <summary>
    /// Resolves outbound headers for an API call and annotates each header
    /// with its source origin (<see cref="HeaderSource"/>).
    /// </summary>
    public interface IOutboundHeaderResolver
    {
        /// <summary>
        /// Resolves the full collection of outbound headers for the given call,
        /// combining explicit request headers and any derived security headers.
        /// </summary>
        /// <param name="apiConfig">The API configuration for the target endpoint.</param>
        /// <param name="requestHeaders">Headers already attached on the request message.</param>
        /// <returns>The resolved outbound headers with their source tags.</returns>
        IReadOnlyList<OutboundHeader> Resolve(ApiConfig apiConfig, IEnumerable<Header> requestHeaders);
    }
}
