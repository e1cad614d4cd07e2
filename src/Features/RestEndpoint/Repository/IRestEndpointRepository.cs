using Obnonia.ApiConnector.Optimizely.Core.Features.RestEndpoint.Data;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.RestEndpoint.Repository
{
    /// <summary>
    /// Data-access contract for REST endpoints stored under an API configuration.
    /// </summary>
    public interface IRestEndpointRepository
    {
        /// <summary>
        /// Returns all non-deleted REST endpoints for the given API configuration,
        /// mapped to a summary DTO including any matching sync status each endpoint supports.
        /// </summary>
        /// <param name="apiConfigId">GUID of the parent API configuration.</param>
        /// <returns></returns>
        Task<IEnumerable<RestEndpointResponseSummaryDto>> GetAllRestAsync(Guid apiConfigId);

        /// <summary>
        /// Returns a single non-deleted REST endpoint by GUID mapped to a summary DTO,
        /// or <c>null</c> if no matching endpoint exists.
        /// Only GET and POST sync statuses with status = 1 are included in the result.
        /// </summary>
        /// <param name="id">GUID of the REST endpoint.</param>
        /// <returns></returns>
        Task<RestEndpointResponseSummaryDto?> GetByIdRestAsync(Guid id);
    }
}
