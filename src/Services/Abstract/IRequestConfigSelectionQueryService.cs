using Obnonia.ApiConnector.Optimizely.Core.Models;

namespace Obnonia.ApiConnector.Optimizely.Core.Services.Abstract
{
    /// <summary>
    /// Generates <see cref="RequestConfigItem"/> objects with internal caching. The client decides which are to be saved in the cache.
    /// Uses dedicated caching keys so this cache does not affect any other caching system.
    /// </summary>
    public interface IRequestConfigSelectionQueryService
    {
        /// <summary>
        /// The main select query to get all RequestConfigItems objects.
        /// </summary>
        /// <returns></returns>
        Task<IEnumerable<RequestConfigItem>> GetRequestConfigsAsync();
        /// <summary>
        /// Self-explanatory.
        /// </summary>
        void ClearCache();
    }
    
    /// <summary>
    /// Simple caching helper.
    /// </summary>
    public interface ISelectionQueryCachingService
    {
        /// <summary>
        /// Self-explanatory.
        /// </summary>
        /// <param name="objectToCache"></param>
        /// <param name="cacheKey"></param>
        /// <typeparam name="T"></typeparam>
        void Add<T>(T objectToCache, string cacheKey) where T : class;
        
        /// <summary>
        /// Self-explanatory.
        /// </summary>
        /// <param name="cacheKey"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        T Get<T>(string cacheKey) where T : class;

        /// <summary>
        /// Self-explanatory.
        /// </summary>
        /// <param name="cacheKey"></param>
        void Remove(string cacheKey);
        
        /// <summary>
        /// Self-explanatory.
        /// </summary>
        /// <param name="cacheKeys"></param>
        void RemoveAll(IEnumerable<string> cacheKeys);
    }
}
