/*
 * Licence state reported for display; RequestsRemaining is null when a licence is activated.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.License.Data;

public sealed class LicenseStatusResponse
{
    public bool IsActivated { get; set; }

    public string? Customer { get; set; }

    public int RequestsUsed { get; set; }

    public int RequestLimit { get; set; }

    public int? RequestsRemaining { get; set; }
}
