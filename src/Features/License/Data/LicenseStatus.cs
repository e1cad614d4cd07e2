/*
 * Result of licence resolution; NotActivated is one shared immutable instance used when no valid
 * licence is found.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.License.Data;

public sealed class LicenseStatus
{
    public bool IsActivated { get; init; }

    public string? Customer { get; init; }

    public static LicenseStatus NotActivated { get; } = new() { IsActivated = false };
}
