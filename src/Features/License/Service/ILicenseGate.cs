/*
 * Splits license enforcement into calls that bracket an outbound request.
 * EnsureRequestAllowedAsync runs before sending and RecordSuccessfulRequestAsync runs after a
 * successful response, so only successful calls add to the count. GetStatusAsync reads the same
 * usage without enforcing the limit.
 */
using Obnonia.ApiConnector.Optimizely.Core.Features.License.Data;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.License.Service
{
    public interface ILicenseGate
    {
        /// <summary>
        /// Checks whether a new API request is allowed under the current license tier.
        /// Throws an instance of <see cref="LicenseLimitExceededException"/> if the limit has been reached.
        /// </summary>
        Task EnsureRequestAllowedAsync();

        /// <summary>
        /// Records a successful API request against the license usage counter.
        /// This should only be called after the API request returns a successful response.
        /// </summary>
        Task RecordSuccessfulRequestAsync();

        /// <summary>
        /// Returns the current usage status without enforcement.
        /// </summary>
        Task<LicenseStatusResponse> GetStatusAsync();
    }
}
