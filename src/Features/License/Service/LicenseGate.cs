/*
 * Decides whether an outgoing request may run and counts it afterwards, combining the cached
 * licence status with the database usage counter. An activated licence skips both the check and
 * the count. Otherwise EnsureRequestAllowedAsync runs before a request and
 * RecordSuccessfulRequestAsync after it succeeds, while GetStatusAsync merges both sources for
 * display.
 */
using Obnonia.ApiConnector.Optimizely.Core.Common;
using Obnonia.ApiConnector.Optimizely.Core.Features.License.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.License.Repository;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.License.Service;

public sealed class LicenseGate : ILicenseGate
{
    private readonly ILicenseService _licenseService;
    private readonly ILicenseUsageRepository _usageRepository;

    public LicenseGate(ILicenseService licenseService, ILicenseUsageRepository usageRepository)
    {
        _licenseService = licenseService;
        _usageRepository = usageRepository;
    }

    public async Task EnsureRequestAllowedAsync()
    {
        var status = await _licenseService.GetStatusAsync();
        if (status.IsActivated)
        {
            return;
        }

        var usage = await _usageRepository.GetSnapshotAsync();
        // A counter whose checksum fails is treated as exhausted, so count 12 with a bad hash is
        // refused just like count 50 with a good one.
        var isTampered = !usage.IsValid;
        if (isTampered || usage.RequestCount >= LicenseConstants.FreeRequestLimit)
        {
            throw new LicenseLimitReachedException(
                $"The free request limit of {LicenseConstants.FreeRequestLimit} has been reached. " +
                "Install a Obnonia Connect license to continue making requests.");
        }
    }

    public async Task RecordSuccessfulRequestAsync()
    {
        var status = await _licenseService.GetStatusAsync();
        if (status.IsActivated)
        {
            return;
        }

        // The repository applies the limit again, so the stored count stops at 50.
        await _usageRepository.TryIncrementAsync(LicenseConstants.FreeRequestLimit);
    }

    public async Task<LicenseStatusResponse> GetStatusAsync()
    {
        var status = await _licenseService.GetStatusAsync();
        var usage = await _usageRepository.GetSnapshotAsync();
        // A tampered counter shows as fully used with 0 remaining; a valid count of 47 shows 47
        // used and 3 remaining, and an activated licence reports null remaining.
        var usedForDisplay = usage.IsValid ? usage.RequestCount : LicenseConstants.FreeRequestLimit;
        return new LicenseStatusResponse
        {
            IsActivated = status.IsActivated,
            Customer = status.Customer,
            RequestsUsed = usedForDisplay,
            RequestLimit = LicenseConstants.FreeRequestLimit,
            RequestsRemaining = status.IsActivated
                ? null
                : Math.Max(0, LicenseConstants.FreeRequestLimit - usedForDisplay),
        };
    }
}
