/*
 * Output of GlobalSettingsRepository.GetAsync; the flag is false when no row exists.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.GlobalSettings.Data;

public class GlobalSettingsResponse
{
	public bool IsRequestLoggingEnabled { get; set; }
}
