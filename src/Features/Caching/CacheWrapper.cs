/*
 * Wraps the Optimizely synchronized object cache so that every entry the add-on stores hangs off
 * one master key. Add stores items with a one-hour sliding expiry and that dependency. RemoveAll
 * evicts them all by removing the master key and leaves other site cache entries untouched.
 */
using EPiServer.Framework.Cache;
using EPiServer.Logging;
using Obnonia.ApiConnector.Optimizely.Core.Common;
using System;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.Caching;

/// <summary>
///     Wrapper of Optimizely CMS cache. Ensures different AddOns are namespaced differently to any client site caching
/// </summary>
public sealed class CacheWrapper : ICacheWrapper
{
	private const string MasterKey = "Obnonia-ApiConnector-MasterKey";

	private readonly ISynchronizedObjectInstanceCache _cache;
	private readonly ILogger _logger = LogManager.GetLogger(typeof(CacheWrapper));

	public CacheWrapper(ISynchronizedObjectInstanceCache cache)
	{
		_cache = cache;
	}

	/// <summary>
	///     Add an item to the cache with a sliding expiry of 1 hour
	/// </summary>
	/// <param name="cacheKey">The unqiue parameter to be used as the key to fetch the cache</param>
	/// <param name="objectToCache">The stuff you want to cache</param>
	public void Add<T>(string cacheKey, T objectToCache) where T : class
	{
		// Blank keys and null values are skipped silently, with nothing stored.
		if (string.IsNullOrWhiteSpace(cacheKey) || objectToCache == null)
		{
			return;
		}

		try
		{
			// The item expires after an hour without reads; each read restarts the hour.
			var cachePolicy = new CacheEvictionPolicy(TimeSpan.FromHours(1),
				CacheTimeoutType.Sliding,
				Enumerable.Empty<string>(),
				new[] { MasterKey });

			// Insert failures are logged, not thrown, so a later Get for this key returns null.
			_cache.Insert(cacheKey, objectToCache, cachePolicy);
		}
		catch (Exception ex)
		{
			_logger.Error(ApiConnectorCoreConstants.LogPrefix + " Failed to add item to cache with a key of " + cacheKey +
			              ".", ex);
		}
	}

	/// <summary>
	///     Gets an item from the cache
	/// </summary>
	/// <param name="cacheKey">The unqiue parameter to be used as the key to fetch the cache</param>
	public T? Get<T>(string cacheKey) where T : class
	{
		// Returns null on a miss; Add never stores null, so a null here means nothing usable was
		// cached.
		return _cache.TryGet<T>(cacheKey, ReadStrategy.Wait, out var response)
			? response
			: null;
	}

	public void RemoveAll()
	{
		try
		{
			// Removing the master key evicts every entry Add placed under it.
			_cache.Remove(MasterKey);
		}
		catch (Exception ex)
		{
			_logger.Error(ApiConnectorCoreConstants.LogPrefix +
			              " Failed to remove all items from cache based on the master key.", ex);
		}
	}

	public void Remove<T>(string cacheKey) where T : class
	{
		_cache.Remove(cacheKey);
	}
}
