/*
 * Serves the list of non-deleted request configs for selection, reading them from the database and
 * caching each item under its own key. The keys are kept in an instance list. While that list is
 * non-empty, items are assembled from the cache in key order. ClearCache removes those entries and
 * empties the list, so the next call reads the database again.
 */
using Microsoft.EntityFrameworkCore;
using Obnonia.ApiConnector.Optimizely.Core.Data;
using Obnonia.ApiConnector.Optimizely.Core.Models;
using Obnonia.ApiConnector.Optimizely.Core.Services.Abstract;

namespace Obnonia.ApiConnector.Optimizely.Core.Services.Concrete
{
    public class RequestConfigSelectionQueryService : IRequestConfigSelectionQueryService
    {
        private readonly IApiConnectorDataContext _dbContext;
        private readonly ISelectionQueryCachingService _cachingService;
        private List<string> _cacheKeys = [];

        public RequestConfigSelectionQueryService(IApiConnectorDataContext dbContext, ISelectionQueryCachingService cachingService)
        {
            _dbContext = dbContext;
            _cachingService = cachingService;
        }

        public async Task<IEnumerable<RequestConfigItem>> GetRequestConfigsAsync()
        {
            if (_cacheKeys.Any())
            {
                var cachedItems = new List<RequestConfigItem>();
                // Key order follows the database order at load time, sorted by ApiConfigName, so
                // cached results keep that sorting.
                _cacheKeys.ForEach(x => cachedItems.Add(_cachingService.Get<RequestConfigItem>(x)));
                if (cachedItems != null && cachedItems.Any())
                {
                    return cachedItems;
                }
            }

            // Deleted configs are excluded, and a config without an ApiConfig is listed under the
            // name Unknown.
            var values = await _dbContext.RequestConfig
                .AsNoTracking()
                .Where(rc => !rc.IsDeleted)
                .Select(rc => new RequestConfigItem
                {
                    Id = rc.Id,
                    Name = rc.Name,
                    HttpVerb = rc.HttpVerb,
                    ApiConfigName = (rc.ApiConfig != null) ? rc.ApiConfig.Name : "Unknown"
                }).OrderBy(x => x.ApiConfigName)
                .ToListAsync();

            foreach (var value in values)
            {
                // Each key embeds the Guid Id, so every config gets its own entry.
                var cacheKey = $"RequestConfig_{value.Id}";
                _cacheKeys.Add(cacheKey);
                _cachingService.Add(value, cacheKey);
            }

            return values;
        }

        public void ClearCache()
        {
            // Entries are removed before the list is cleared, because the list is the only record
            // of which keys were used.
            _cachingService.RemoveAll(_cacheKeys);
            _cacheKeys.Clear();
        }
    }
}
