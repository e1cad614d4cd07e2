/*
 * Computes and checks a Base64 SHA-256 hash over the salt, the usage row id and a request count,
 * so a count stored without its matching hash is detected.
 */
using System.Security.Cryptography;
using System.Text;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.License;

public static class LicenseUsageChecksum
{
    public static string Compute(int requestCount)
    {
        var payload = $"{LicenseConstants.UsageChecksumSalt}|{LicenseConstants.UsageRowId}|{requestCount}";
        var bytes = SHA256.HashData(Encoding.UTF8.GetBytes(payload));
        return Convert.ToBase64String(bytes);
    }

    public static bool Verify(int requestCount, string? checksum)
    {
        // A null or empty checksum fails at once; otherwise the stored string must equal a freshly
        // computed hash exactly.
        return !string.IsNullOrEmpty(checksum) && checksum == Compute(requestCount);
    }
}
