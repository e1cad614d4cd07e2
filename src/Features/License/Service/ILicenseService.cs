/*
 * Reports the license status as a LicenseStatus, unlike the gate's LicenseStatusResponse.
 */
using Obnonia.ApiConnector.Optimizely.Core.Features.License.Data;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.License.Service
{
    public interface ILicenseService
    {
        /// <summary>
        /// Gets the current license status including tier, limits, and usage.
        /// </summary>
        Task<LicenseStatus> GetStatusAsync();
    }
}
