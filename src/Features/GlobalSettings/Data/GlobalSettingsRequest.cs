/*
 * Input to GlobalSettingsRepository.SaveAsync, carrying the request logging switch to store.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.GlobalSettings.Data;

public class GlobalSettingsRequest
{
	public bool IsRequestLoggingEnabled { get; set; }
}
