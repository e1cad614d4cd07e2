/*
 * Service layer over global settings, offering the same two operations as
 * IGlobalSettingsRepository.
 */
using Obnonia.ApiConnector.Optimizely.Core.Features.GlobalSettings.Data;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.GlobalSettings.Service
{
    public interface IGlobalSettingsService
    {
        Task<GlobalSettingsResponse> GetAsync();

        Task SaveAsync(GlobalSettingsRequest request, string modifiedBy);
    }
}
