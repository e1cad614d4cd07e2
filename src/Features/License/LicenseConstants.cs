/*
 * Holds fixed licence values: the base64 public key used for signature checks, the free request
 * cap, the default licence file name, and the usage row id and salt that feed the usage checksum.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.License;

public static class LicenseConstants
{
    public const string PublicKey = "MFkwEwYHKoZIzj0CAQYIKoZIzj0DAQcDQgAEdiAPf3Taw4LnzgTwgXXNZI7G6qIL9cF9T8MOxq7jIPGhYWY8qMC1Gh4Sba0OZ20ooAbi0WN2ZRwrYaO2FIdklg==";

    public const int FreeRequestLimit = 50;

    public const string DefaultLicenseFileName = "obnonia-connect-license.json";

    public const string UsageChecksumSalt = "R2C-usage-v1";

    public static readonly Guid UsageRowId = new("a1b2c3d4-0000-0000-0000-00000000ac01");
}
