/*
 * Stores license usage. It reads the current counter snapshot and increments the counter only
 * while the limit allows. Because the check and the increment form one atomic step, two concurrent
 * callers cannot both take the last remaining slot.
 */
using Obnonia.ApiConnector.Optimizely.Core.Features.License.Data;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.License.Repository
{
    public interface ILicenseUsageRepository
    {
        /// <summary>
        /// Gets the current license usage snapshot from the database.
        /// Returns null if there is no usage record yet.
        /// </summary>
        Task<LicenseUsageSnapshot?> GetSnapshotAsync();

        /// <summary>
        /// Atomically checks if the limit allows another request and increments.
        /// Returns true if the request is allowed (and count was incremented).
        /// Returns false if the limit has been reached.
        /// </summary>
        Task<bool> TryIncrementAsync(int limit);
    }
}
