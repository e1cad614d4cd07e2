/*
 * Reads global settings and saves a change request together with the modifying user's name.
 */
using Obnonia.ApiConnector.Optimizely.Core.Features.GlobalSettings.Data;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.GlobalSettings.Repository
{
    public interface IGlobalSettingsRepository
    {
        Task<GlobalSettingsResponse> GetAsync();

        Task SaveAsync(GlobalSettingsRequest request, string modifiedBy);
    }
}
