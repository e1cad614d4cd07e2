/*
 * A usage count read from storage plus whether its checksum matched.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.License.Data;

public sealed class LicenseUsageSnapshot
{
    public int RequestCount { get; init; }

    public bool IsValid { get; init; }
}
