/*
 * Thin wrapper over the Optimizely object instance cache that stores, reads and removes objects by
 * string key. Writes and removals catch and log any exception instead of throwing. Blank keys and
 * null objects are ignored, so callers can treat caching as best effort.
 */
using EPiServer.Framework.Cache;
using Microsoft.Extensions.Logging;
using Obnonia.ApiConnector.Optimizely.Core.Services.Abstract;

namespace Obnonia.ApiConnector.Optimizely.Core.Services.Concrete
{
    public class SelectionQueryCachingService : ISelectionQueryCachingService
    {
        private readonly ISynchronizedObjectInstanceCache _cache;
        private readonly CacheEvictionPolicy _cacheEvictionPolicy;
        private readonly ILogger<SelectionQueryCachingService> _logger;

        public SelectionQueryCachingService(ISynchronizedObjectInstanceCache cache, ILogger<SelectionQueryCachingService> logger)
        {
            _cache = cache;
            _logger = logger;
            // An absolute timeout of TimeSpan.MaxValue means entries never expire by time, and
            // every Add shares this one policy.
            _cacheEvictionPolicy = new CacheEvictionPolicy(
                TimeSpan.MaxValue,
                CacheTimeoutType.Absolute);
        }

        public void Add<T>(T objectToCache, string cacheKey) where T : class
        {
            try
            {
                if (string.IsNullOrWhiteSpace(cacheKey) || objectToCache == null)
                {
                    return;
                }

                _cache.Insert(cacheKey, objectToCache, _cacheEvictionPolicy);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Failed to add object to cache for a cache key of '{CacheKey}'", cacheKey);
            }
        }

        public T? Get<T>(string cacheKey) where T : class
        {
            // A miss returns null rather than throwing, so callers must handle absent entries.
            if (_cache.TryGet<T>(cacheKey, ReadStrategy.Wait, out T value))
            {
                return value;
            }

            return null;
        }

        public void Remove(string cacheKey)
        {
            if (string.IsNullOrWhiteSpace(cacheKey))
            {
                return;
            }

            try
            {
                _cache.Remove(cacheKey);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Failed to remove object from the cache for a cache key of '{CacheKey}'", cacheKey);
            }
        }

        public void RemoveAll(IEnumerable<string> cacheKeys)
        {
            // Copies the keys first and then removes each in turn; a failing key is logged by
            // Remove and does not stop the rest.
            cacheKeys.ToList().ForEach(x => Remove(x));
        }
    }
}
