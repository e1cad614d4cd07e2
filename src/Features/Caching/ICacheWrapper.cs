/*
 * Typed cache over string keys, limited to reference types. Get may return null, Remove works per
 * key and RemoveAll clears every entry.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.Caching
{
    public interface ICacheWrapper
    {
        void Add<T>(string cacheKey, T objectToCache) where T : class;

        T? Get<T>(string cacheKey) where T : class;

        void RemoveAll();
        
        void Remove<T>(string cacheKey) where T : class;
    }
}
