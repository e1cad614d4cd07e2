// Stands in for the CMS host's API: the synchronized object cache of EPiServer.Framework.Cache,
// kept in this process's memory, with master-key dependencies and absolute or sliding expiry.
using System.Collections.Concurrent;

namespace EPiServer.Framework.Cache;

public enum CacheTimeoutType
{
    Undefined,
    Sliding,
    Absolute
}

public enum ReadStrategy
{
    Immediate,
    Wait
}

public class CacheEvictionPolicy
{
    public CacheEvictionPolicy(TimeSpan expiration, CacheTimeoutType timeoutType)
        : this(expiration, timeoutType, Enumerable.Empty<string>(), Enumerable.Empty<string>())
    {
    }

    public CacheEvictionPolicy(TimeSpan expiration, CacheTimeoutType timeoutType, IEnumerable<string> cacheKeys,
        IEnumerable<string> masterKeys)
    {
        Expiration = expiration;
        TimeoutType = timeoutType;
        CacheKeys = cacheKeys.ToArray();
        MasterKeys = masterKeys.ToArray();
    }

    public TimeSpan Expiration { get; }
    public CacheTimeoutType TimeoutType { get; }
    public IReadOnlyList<string> CacheKeys { get; }
    public IReadOnlyList<string> MasterKeys { get; }
}

public interface ISynchronizedObjectInstanceCache
{
    void Insert(string key, object value, CacheEvictionPolicy evictionPolicy);
    bool TryGet<T>(string key, ReadStrategy readStrategy, out T value);
    void Remove(string key);
}

/// <summary>
/// Entries live only in this process's memory, so a removal never reaches other servers as it does
/// in EPiServer's synchronized cache.
/// </summary>
public class MemoryObjectInstanceCache : ISynchronizedObjectInstanceCache
{
    private sealed record Entry(object Value, CacheEvictionPolicy Policy)
    {
        public DateTime LastAccess { get; set; } = DateTime.UtcNow;
    }

    private readonly ConcurrentDictionary<string, Entry> _entries = new();

    public void Insert(string key, object value, CacheEvictionPolicy evictionPolicy)
    {
        _entries[key] = new Entry(value, evictionPolicy);
    }

    public bool TryGet<T>(string key, ReadStrategy readStrategy, out T value)
    {
        value = default!;
        if (!_entries.TryGetValue(key, out var entry) || entry.Value is not T typed)
        {
            return false;
        }

        var age = DateTime.UtcNow - entry.LastAccess;
        if (entry.Policy.TimeoutType != CacheTimeoutType.Undefined && age > entry.Policy.Expiration)
        {
            Remove(key);
            return false;
        }

        if (entry.Policy.TimeoutType == CacheTimeoutType.Sliding)
        {
            entry.LastAccess = DateTime.UtcNow;
        }

        value = typed;
        return true;
    }

    /// <summary>Removes the key and every entry that names it as a cache key or master key.</summary>
    public void Remove(string key)
    {
        _entries.TryRemove(key, out _);
        foreach (var dependent in _entries
                     .Where(e => e.Value.Policy.MasterKeys.Contains(key) || e.Value.Policy.CacheKeys.Contains(key))
                     .Select(e => e.Key).ToList())
        {
            Remove(dependent);
        }
    }
}
