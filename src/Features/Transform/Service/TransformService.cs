/*
 * Finds each ITransform class in the running assembly by reflection and serves it by the id in its
 * TransformAttribute, while stored per-mapping transform settings go through the repository. The
 * id-to-instance dictionary is cached, so the same transformer instances are reused across calls.
 * Transform runs a transformer in two steps: ValidateType hands it the response body, which the
 * transformer keeps in its own field, and Execute then works on that stored body with the given
 * path; the two run under the instance's lock, since calls share it.
 */
using System.Reflection;
using Obnonia.ApiConnector.Optimizely.Core.Features.Caching;
using Obnonia.ApiConnector.Optimizely.Core.Features.Transform.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.Transform.Repository;
using Obnonia.ApiConnector.Optimizely.Shared.Extensions;



namespace Obnonia.ApiConnector.Optimizely.Core.Features.Transform.Service;

public class TransformService : ITransformService
{
    private readonly ICacheWrapper _cache;
    private readonly ITransformRepository _transformRepository;
    /// <summary>
    /// Cache key for the id-to-instance dictionary built by GetTransformsAsync.
    /// </summary>
    private readonly string transformerKey = "transformsCache";
 
    public TransformService(ICacheWrapper cache, ITransformRepository transformRepository)
    {
        _cache = cache;
        _transformRepository = transformRepository;
    }
    public async Task<Dictionary<string, ITransform>> GetTransformsAsync()
    {
        var cached = _cache.Get<Dictionary<string, ITransform>>(transformerKey);
        if (cached != null) return cached;

        // Each non-interface ITransform type found here needs a TransformAttribute and a public
        // parameterless constructor, and ids must be distinct because ToDictionary throws on a
        // duplicate key.
        var transformers = Assembly.GetExecutingAssembly()
            .GetTypes()
            .Where(t => typeof(ITransform).IsAssignableFrom(t) && !t.IsInterface)
            .Select(t =>
            {
                var attr = t.GetCustomAttribute<TransformAttribute>();
                var instance = (ITransform)Activator.CreateInstance(t)!;

                return new { attr.Id, instance };
            })
            .ToDictionary(x => x.Id, x => x.instance);

        // An empty result is not cached, so the next call scans the assembly again.
        if (transformers.Any())
        {
            _cache.Add(transformerKey, transformers);
        }

        return transformers;
    }
    public async Task<IEnumerable<TransformResponse>> GetTransformsListAsync()
    {
        // Unlike GetTransformsAsync, this skips types without the attribute and is not cached; it
        // only builds id and display name pairs for listing.
        return Assembly.GetExecutingAssembly()
            .GetTypes()
            .Where(t => typeof(ITransform).IsAssignableFrom(t) && !t.IsInterface && t.GetCustomAttribute<TransformAttribute>() != null)
            .Select(t =>
            {
                var attr = t.GetCustomAttribute<TransformAttribute>();
                return new TransformResponse()
                {
                    DisplayName = attr.DisplayName,
                    Id = attr.Id
                };
            }).ToList();
    }
    public async Task<IEnumerable<TransformResponseModel>> GetTransformsByMappingId(Guid RequestConfigRequestSchemaMappingId)
    {
        return await _transformRepository.GetTransformsByMappingId(RequestConfigRequestSchemaMappingId);
    }

    public async Task<string> Transform(string transformId, string responseBody, string nodePath)
    {
        if ((await  GetTransformsAsync()).TryGetValue(transformId, out var transform))
        {
            // ValidateType must come before Execute because it stores the body that Execute reads;
            // a false result means the body has the wrong shape for this transformer.
            lock (transform)
            {
                if (!transform.ValidateType(responseBody))
                {
                    throw new InvalidCastException($"Unexpected format for transform {transformId} - Please ensure you've selected the correct transform");
                }

                return transform.Execute(nodePath);
            }
        }

        throw new InvalidOperationException($"Transform with ID {transformId} not found.");
    }
    public async Task<IEnumerable<TransformResponseModel>> SaveAsync(TransformsRequestModel model, Guid requestConfigRequestSchemaMappingId, string modifiedBy)
    {
        var response = await _transformRepository.SaveAsync(model, requestConfigRequestSchemaMappingId, modifiedBy);
        return response;
    }
    public async Task DeleteTransform(Guid transformId, string modifiedBy)
    {
        await _transformRepository.DeleteTransform(transformId, modifiedBy);
    }
}
