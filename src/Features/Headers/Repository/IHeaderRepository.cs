/*
 * Read-only repository contract for headers.
 */
using Obnonia.ApiConnector.Optimizely.Core.Features.Headers.Data.REST;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.Headers.Repository
{
    /// <summary>
    /// Offers no way to add or change headers. These are written together with API configs through
    /// the WithEndpoints save methods.
    /// </summary>
    public interface IHeaderRepository
    {
        /// <summary>
        /// Gets all headers for a specific API config
        /// </summary>
        /// <param name="apiConfigId">The API config ID to filter headers</param>
        /// <returns>Collection of header response models containing only headers for the specified API config</returns>
        Task<IEnumerable<HeaderResponseDto>> GetAllRestAsync(Guid apiConfigId);
    }
}
