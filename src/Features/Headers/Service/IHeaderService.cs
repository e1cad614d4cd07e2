/*
 * Service contract for headers, offering the same per-config lookup as IHeaderRepository.
 */
using Obnonia.ApiConnector.Optimizely.Core.Features.Headers.Data.REST;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.Headers.Service
{
    /// <summary>
    /// The signature and return type match the repository's, so an implementation can pass the call
    /// through unchanged.
    /// </summary>
    public interface IHeaderService
    {
        /// <summary>
        /// Gets all headers for a specific API config
        /// </summary>
        /// <param name="apiConfigId">The API config ID to filter headers</param>
        /// <returns>Collection of header response models containing only headers for the specified API config</returns>
        Task<IEnumerable<HeaderResponseDto>> GetAllRestAsync(Guid apiConfigId);
    }
}
