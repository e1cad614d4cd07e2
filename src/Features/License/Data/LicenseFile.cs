/*
 * JSON shape of the licence file; Signature covers the other three fields.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.License.Data;

public sealed class LicenseFile
{
    public string? Customer { get; set; }

    public string? Issued { get; set; }

    public string? Expiry { get; set; }

    public string? Signature { get; set; }
}
