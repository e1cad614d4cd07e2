/*
 * Serves global settings from a cache, loading them from the repository on a miss, and saves
 * changes through the repository before dropping the cached copy so that the next read reloads
 * them.
 */
using Obnonia.ApiConnector.Optimizely.Core.Common;
using Obnonia.ApiConnector.Optimizely.Core.Features.Caching;
using Obnonia.ApiConnector.Optimizely.Core.Features.GlobalSettings.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.GlobalSettings.Repository;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.GlobalSettings.Service;

public class GlobalSettingsService : IGlobalSettingsService
{
    private const string GlobalSettingsCacheKey = ApiConnectorCoreConstants.CacheKeys.GlobalSettings;
    private const string DefaultModifiedBy = "Admin";

    private readonly IGlobalSettingsRepository _settingsRepository;
    private readonly ICacheWrapper _cacheWrapper;

    public GlobalSettingsService(IGlobalSettingsRepository settingsRepository, ICacheWrapper cacheWrapper)
    {
        _settingsRepository = settingsRepository;
        _cacheWrapper = cacheWrapper;
    }

    public async Task<GlobalSettingsResponse> GetAsync()
    {
        var cached = _cacheWrapper.Get<GlobalSettingsResponse>(GlobalSettingsCacheKey);
        if (cached != null)
        {
            return cached;
        }

        var settings = await _settingsRepository.GetAsync();
        _cacheWrapper.Add(GlobalSettingsCacheKey, settings);
        return settings;
    }

    public async Task SaveAsync(GlobalSettingsRequest request, string? modifiedBy)
    {
        // A null editor name is recorded as Admin.
        await _settingsRepository.SaveAsync(request, modifiedBy ?? DefaultModifiedBy);
        // Removing after the save rather than before stops a read that falls between the two from
        // caching the old values again.
        _cacheWrapper.Remove<GlobalSettingsResponse>(GlobalSettingsCacheKey);
    }
}
