/*
 * Stores schema records as one list in an in-memory cache under a single key, with a one-hour
 * sliding expiration, so a list left unread for an hour is dropped and the next call starts an
 * empty one. Each public method reads the list through GetCachedSchemas, changes records in place,
 * then writes the list back through UpdateCachedSchemas to restart the expiry, all under one lock,
 * since concurrent requests share the list. Saving builds or
 * refreshes a record from a request and derives counts, methods, tags and per-endpoint summaries
 * from its endpoints. Deleting only sets a flag, and reads leave flagged records out.
 */
using Microsoft.Extensions.Caching.Memory;
using Obnonia.ApiConnector.Optimizely.Core.Features.RestSchema.Data;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.RestSchema.Repository;

public class RestSchemaRepository : IRestSchemaRepository
{
    private readonly IMemoryCache _cache;
    /// <summary>
    /// The whole schema list lives under this one key, so every method reads and writes the same
    /// entry.
    /// </summary>
    private const string CACHE_KEY = "RestSchemas";
    private static readonly object SchemasLock = new();

    public RestSchemaRepository(IMemoryCache cache)
    {
        _cache = cache;
    }

    /// <summary>
    /// Returns a new list that holds only the records not flagged deleted.
    /// </summary>
    public async Task<IEnumerable<RestSchemaResponseModel>> GetAllAsync()
    {
        lock (SchemasLock)
        {
            return GetCachedSchemas().Where(s => !s.IsDeleted).ToList();
        }
    }

    /// <summary>
    /// Matches against the Guid's default string form, which is lowercase with hyphens, so an id
    /// given in upper case or in braces finds nothing.
    /// </summary>
    public async Task<RestSchemaResponseModel?> GetByIdAsync(string id)
    {
        lock (SchemasLock)
        {
            return GetCachedSchemas().FirstOrDefault(s => s.Id.ToString() == id && !s.IsDeleted);
        }
    }

    public async Task<string?> SaveAsync(RestSchemaRequestModel model, string modifiedBy)
    {
        lock (SchemasLock)
        {
            var schemas = GetCachedSchemas();
            // The lookup is by Guid among all records, deleted ones included. An update keeps
            // IsDeleted and ImportDateTime as they were, so saving over a deleted record leaves it
            // hidden from reads.
            var existing = schemas.FirstOrDefault(s => s.Id == model.Id);

            if (existing != null)
            {
                UpdateResponseModel(existing, model, modifiedBy);
            }
            else
            {
                var newModel = CreateResponseModel(model, modifiedBy);
                schemas.Add(newModel);
            }

            UpdateCachedSchemas(schemas);
            // Returns the request's id in both branches, whether or not a record already existed.
            return model.Id.ToString();
        }
    }

    public async Task<bool> DeleteAsync(string id, string modifiedBy)
    {
        lock (SchemasLock)
        {
            var schemas = GetCachedSchemas();
            // This also matches a record that is already flagged deleted, which then returns true
            // again and gets a new Modified time.
            var schema = schemas.FirstOrDefault(s => s.Id.ToString() == id);
        
            if (schema != null)
            {
                schema.IsDeleted = true;
                schema.Modified = DateTime.UtcNow;
                schema.ModifiedBy = modifiedBy;
                UpdateCachedSchemas(schemas);
                return true;
            }
        
            return false;
        }
    }

    /// <summary>
    /// Returns the cached list, or on a miss stores a new empty list and returns that one, so
    /// callers never get null.
    /// </summary>
    private List<RestSchemaResponseModel> GetCachedSchemas()
    {
        if (!_cache.TryGetValue(CACHE_KEY, out List<RestSchemaResponseModel>? schemas))
        {
            schemas = new List<RestSchemaResponseModel>();
            var cacheOptions = new MemoryCacheEntryOptions
            {
                SlidingExpiration = TimeSpan.FromHours(1),
                Priority = CacheItemPriority.Normal
            };
            _cache.Set(CACHE_KEY, schemas, cacheOptions);
        }

        return schemas!;
    }

    /// <summary>
    /// Writes the list back with fresh options, which restarts the one-hour sliding window.
    /// </summary>
    private void UpdateCachedSchemas(List<RestSchemaResponseModel> schemas)
    {
        var cacheOptions = new MemoryCacheEntryOptions
        {
            SlidingExpiration = TimeSpan.FromHours(1),
            Priority = CacheItemPriority.Normal
        };
        _cache.Set(CACHE_KEY, schemas, cacheOptions);
    }

    /// <summary>
    /// Builds a new record from a request. A null Endpoints gives a count of 0 and empty lists.
    /// Each endpoint summary reuses that endpoint's own Tags list, so later changes to the list
    /// show in the summary too.
    /// </summary>
    private RestSchemaResponseModel CreateResponseModel(RestSchemaRequestModel request, string modifiedBy)
    {
        var response = new RestSchemaResponseModel
        {
            Id = request.Id,
            Name = request.Name,
            Description = request.Description,
            SchemaType = request.SchemaType,
            SchemaVersion = request.SchemaVersion,
            SchemaContent = request.SchemaContent,
            BaseUrl = request.BaseUrl,
            IsEnabled = request.IsEnabled,
            ImportDateTime = request.ImportDateTime,
            Modified = DateTime.UtcNow,
            ModifiedBy = modifiedBy,
            IsDeleted = false
        };

        // Set calculated fields
        response.EndpointCount = request.Endpoints?.Count ?? 0;
        // Methods and tags are deduplicated with ordinal, case-sensitive comparison. For endpoints
        // GET /a tagged [x], POST /a tagged [x, y] and get /b untagged, EndpointCount is 3,
        // SupportedMethods holds GET, POST and get, and Tags holds x and y.
        response.SupportedMethods = request.Endpoints?.Select(e => e.Method).Distinct().ToList() ?? new List<string>();
        // Endpoints whose Tags is null add nothing to the combined tag list.
        response.Tags = request.Endpoints?.SelectMany(e => e.Tags ?? new List<string>()).Distinct().ToList() ?? new List<string>();
        response.AuthMethod = request.AuthMethod;
        // Nothing is checked here: every save sets IsValid to true and empties the error list.
        response.IsValid = true; // Default to valid
        response.ValidationErrors = new List<string>();

        // Create endpoint summaries
        response.EndpointSummaries = request.Endpoints?.Select(e => new RestEndpointSummary
        {
            Path = e.Path,
            Method = e.Method,
            OperationId = e.OperationId,
            Summary = e.Summary,
            Tags = e.Tags,
            RequiresAuth = e.RequiresAuth,
            ParameterCount = e.Parameters?.Count ?? 0,
            HasRequestBody = e.RequestBody != null,
            ResponseCount = e.Responses?.Count ?? 0
        }).ToList() ?? new List<RestEndpointSummary>();

        return response;
    }

    /// <summary>
    /// Uses the same derivation as CreateResponseModel as a second copy, so a change to one must be
    /// made in both. Id, ImportDateTime and IsDeleted are left untouched.
    /// </summary>
    private void UpdateResponseModel(RestSchemaResponseModel existing, RestSchemaRequestModel request, string modifiedBy)
    {
        existing.Name = request.Name;
        existing.Description = request.Description;
        existing.SchemaType = request.SchemaType;
        existing.SchemaVersion = request.SchemaVersion;
        existing.SchemaContent = request.SchemaContent;
        existing.BaseUrl = request.BaseUrl;
        existing.IsEnabled = request.IsEnabled;
        existing.Modified = DateTime.UtcNow;
        existing.ModifiedBy = modifiedBy;

        // Update calculated fields
        existing.EndpointCount = request.Endpoints?.Count ?? 0;
        existing.SupportedMethods = request.Endpoints?.Select(e => e.Method).Distinct().ToList() ?? new List<string>();
        existing.Tags = request.Endpoints?.SelectMany(e => e.Tags ?? new List<string>()).Distinct().ToList() ?? new List<string>();
        existing.AuthMethod = request.AuthMethod;
        existing.IsValid = true; // Default to valid
        existing.ValidationErrors = new List<string>();

        // Update endpoint summaries
        existing.EndpointSummaries = request.Endpoints?.Select(e => new RestEndpointSummary
        {
            Path = e.Path,
            Method = e.Method,
            OperationId = e.OperationId,
            Summary = e.Summary,
            Tags = e.Tags,
            RequiresAuth = e.RequiresAuth,
            ParameterCount = e.Parameters?.Count ?? 0,
            HasRequestBody = e.RequestBody != null,
            ResponseCount = e.Responses?.Count ?? 0
        }).ToList() ?? new List<RestEndpointSummary>();
    }
}
