using Obnonia.ApiConnector.Optimizely.Core.Features.RestEndpoint.Data;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.RestEndpoint.Service
{
    /// <summary>
    /// High-level service for managing REST endpoints stored under an API configuration.
    /// </summary>
    public interface IRestEndpointService
    {
        /// <summary>
        /// Returns all non-deleted REST endpoints for the given API configuration.
        /// </summary>
        /// <param name="apiConfigId">GUID of the parent API configuration.</param>
        /// <returns></returns>
        Task<IEnumerable<RestEndpointResponseSummaryDto>> GetAllRestAsync(Guid apiConfigId);

        /// <summary>
        /// Returns a single non-deleted REST endpoint by GUID, or <c>null</c> if not found.
        /// </summary>
        /// <param name="id">GUID of the REST endpoint.</param>
        /// <returns></returns>
        Task<RestEndpointResponseSummaryDto?> GetByIdRestAsync(Guid id);
    }
}
