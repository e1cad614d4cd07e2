/*
 * Resolves whether a valid licence file is installed and caches the answer under a fixed key, so
 * the file is read and verified only when the cache holds no entry. The path comes from options or
 * a default under App_Data; the JSON is parsed, its signature checked against the embedded public
 * key, then its expiry. Every failure, including an exception while reading, yields the shared
 * NotActivated status, logged except for a missing file or null JSON.
 */
using System.Text.Json;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Obnonia.ApiConnector.Optimizely.Core.Common;
using Obnonia.ApiConnector.Optimizely.Core.Features.Caching;
using Obnonia.ApiConnector.Optimizely.Core.Features.Configuration;
using Obnonia.ApiConnector.Optimizely.Core.Features.License.Data;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.License.Service;

public sealed class LicenseService : ILicenseService
{
    private const string LicenseCacheKey = ApiConnectorCoreConstants.CacheKeys.License;

    /// <summary>
    /// Web defaults bind camelCase keys without regard to case, so customer, issued, expiry and
    /// signature map onto LicenseFile.
    /// </summary>
    private static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web);

    private readonly ICacheWrapper _cacheWrapper;
    private readonly IHostEnvironment _hostEnvironment;
    private readonly AddOnSetupOptions _options;
    private readonly ILogger<LicenseService> _logger;

    public LicenseService(ICacheWrapper cacheWrapper, IHostEnvironment hostEnvironment,
        IOptions<AddOnSetupOptions> options, ILogger<LicenseService> logger)
    {
        _cacheWrapper = cacheWrapper;
        _hostEnvironment = hostEnvironment;
        _options = options.Value;
        _logger = logger;
    }

    public async Task<LicenseStatus> GetStatusAsync()
    {
        var cached = _cacheWrapper.Get<LicenseStatus>(LicenseCacheKey);
        if (cached != null)
        {
            return cached;
        }

        var status = await ResolveStatusAsync();
        // Both outcomes are cached, so a licence file added later is seen only once this entry has
        // left the cache.
        _cacheWrapper.Add(LicenseCacheKey, status);
        return status;
    }

    private async Task<LicenseStatus> ResolveStatusAsync()
    {
        var filePath = ResolveLicensePath();
        if (!File.Exists(filePath))
        {
            // A missing file is the normal unlicensed case and is not logged.
            return LicenseStatus.NotActivated;
        }

        try
        {
            var json = await File.ReadAllTextAsync(filePath);
            var license = JsonSerializer.Deserialize<LicenseFile>(json, JsonOptions);
            if (license == null)
            {
                return LicenseStatus.NotActivated;
            }

            var isValidSignature = LicenseSignature.Verify(
                LicenseConstants.PublicKey,
                license.Customer,
                license.Issued,
                license.Expiry,
                license.Signature);

            if (!isValidSignature)
            {
                _logger.LogWarning("{LogPrefix} License file at '{FilePath}' has an invalid signature.",
                    ApiConnectorCoreConstants.LogPrefix, filePath);
                return LicenseStatus.NotActivated;
            }

            if (IsExpired(license.Expiry))
            {
                _logger.LogWarning("{LogPrefix} License for '{Customer}' expired on '{Expiry}'.",
                    ApiConnectorCoreConstants.LogPrefix, license.Customer, license.Expiry);
                return LicenseStatus.NotActivated;
            }

            return new LicenseStatus { IsActivated = true, Customer = license.Customer };
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "{LogPrefix} Failed to read or verify the license file at '{FilePath}'.",
                ApiConnectorCoreConstants.LogPrefix, filePath);
            return LicenseStatus.NotActivated;
        }
    }

    /// <summary>
    /// No expiry means the licence never expires, and a value DateOnly cannot parse counts as
    /// expired; otherwise the licence still holds on its expiry day and lapses on the next UTC day.
    /// </summary>
    private static bool IsExpired(string? expiry)
    {
        if (string.IsNullOrWhiteSpace(expiry))
        {
            return false;
        }

        if (!DateOnly.TryParse(expiry, out var parsed))
        {
            return true;
        }

        return parsed < DateOnly.FromDateTime(DateTime.UtcNow);
    }

    /// <summary>
    /// A blank setting falls back to App_Data under the content root; a rooted path is used as is,
    /// and a relative one is joined to the content root.
    /// </summary>
    private string ResolveLicensePath()
    {
        var configured = _options.LicenseFilePath;
        if (string.IsNullOrWhiteSpace(configured))
        {
            return Path.Combine(_hostEnvironment.ContentRootPath, "App_Data", LicenseConstants.DefaultLicenseFileName);
        }

        return Path.IsPathRooted(configured)
            ? configured
            : Path.Combine(_hostEnvironment.ContentRootPath, configured);
    }
}
