/*
 * Service layer for request configurations. Nearly every method forwards its arguments straight to
 * the repository, which does the querying, saving, mapping, REST create and update, and soft
 * delete. The service's own logic is limited to two steps: turning a blank editor name into an
 * empty string before writes, and decoding stored success and failure responses from UTF-8 bytes
 * to text. When no such response is stored, it throws KeyNotFoundException.
 */
using Obnonia.ApiConnector.Optimizely.Core.Features.Caching;
using Obnonia.ApiConnector.Optimizely.Core.Features.RequestConfig.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.RequestConfig.Repository;
using Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Service;
using System.Text;
using Obnonia.ApiConnector.Optimizely.Core.Features.RequestConfig.Data.REST;
using Obnonia.ApiConnector.Optimizely.Core.Features.Property.Data.REST;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.RequestConfig.Service;

public class RequestConfigService : IRequestConfigService
{
    private readonly IRequestConfigRepository _requestConfigRepository;
    private readonly ICacheWrapper _cacheWrapper;
    public IApiConfigService _apiConfigService;

    public RequestConfigService(
        IRequestConfigRepository repository,
        ICacheWrapper cacheWrapper,
        IApiConfigService apiConfigService)
    {
        _requestConfigRepository = repository
                                    ?? throw new ArgumentNullException(nameof(repository));
        _cacheWrapper = cacheWrapper
                                    ?? throw new ArgumentNullException(nameof(cacheWrapper));
        _apiConfigService = apiConfigService;
    }

    public async Task<IEnumerable<RequestConfigResponseModel>> GetAllAsync()
    {
        return await _requestConfigRepository.GetAllAsync();
    }

    public IEnumerable<RequestConfigResponseModel> GetAll()
    {
        return _requestConfigRepository.GetAll();
    }

    /// <summary>
    /// Unlike GetRequestConfigByIdAsync, this returns the entity itself rather than a response
    /// model; both pass the Id through as a string.
    /// </summary>
    public async Task<Entities.RequestConfig> GetByIdAsync(string id)
    {
        return await _requestConfigRepository.GetByIdAsync(id);
    }

    public async Task<RequestConfigResponseModel> GetRequestConfigByIdAsync(string id)
    {
        return await _requestConfigRepository.GetRequestConfigByIdAsync(id);
    }

    /// <summary>
    /// apiConfigId selects the owning API configuration; the repository returns the request
    /// configurations under it.
    /// </summary>
    public async Task<IEnumerable<RequestConfigResponseModel>> GetAllByIdAsync(Guid apiConfigId)
    {
        return await _requestConfigRepository.GetAllByIdAsync(apiConfigId);
    }

    public async Task<Guid> SaveAsync(RequestConfigRequestModel model, string modifiedBy)
    {
        // A null or whitespace editor name becomes empty, so the repository never gets null for
        // modifiedBy; the mapping and REST write methods below do the same.
        if(string.IsNullOrWhiteSpace(modifiedBy))
        {
            modifiedBy = string.Empty;
        }

        var requestConfigId = await _requestConfigRepository.SaveAsync(model, modifiedBy);
        return requestConfigId;
    }

    /// <summary>
    /// Saves the mapping described by the model and returns the repository's mapping Id as a
    /// string.
    /// </summary>
    public async Task<string> SaveMappingAsync(RequestConfigRequestSchemaMappingRequestModel model, string modifiedBy)
    {
        if (string.IsNullOrWhiteSpace(modifiedBy))
        {
            modifiedBy = string.Empty;
        }

        var mappingId = await _requestConfigRepository.SaveMappingAsync(model, modifiedBy);
        return mappingId;
    }

    public async Task<RequestConfigResponseModel> GetRequestConfigByPropertyId(Guid propertyId)
    {
        return await _requestConfigRepository.GetRequestConfigByPropertyId(propertyId);
    }

    public async Task<string> GetSuccessResponseAsync(string requestConfigId)
    {
        var responseBytes = await _requestConfigRepository.GetSuccessResponseAsync(requestConfigId);
        // Null means no success response is stored. An empty array counts as stored and decodes to
        // an empty string.
        if (responseBytes == null)
        {
            throw new KeyNotFoundException("No success response has been saved for this request yet.");
        }
        // Encoding.UTF8 replaces invalid byte sequences with replacement characters instead of
        // throwing.
        return Encoding.UTF8.GetString(responseBytes);
    }

    public async Task<string> GetFailureResponseAsync(string requestConfigId)
    {
        var responseBytes = await _requestConfigRepository.GetFailureResponseAsync(requestConfigId);
        // Mirrors the success path: a null result surfaces as KeyNotFoundException with a
        // failure-specific message.
        if (responseBytes == null)
        {
            throw new KeyNotFoundException("No failure response has been saved for this request yet.");
        }
        return Encoding.UTF8.GetString(responseBytes);
    }

    /// <summary>
    /// The two REST listings take the same apiConfigId and differ only in the DTO they return:
    /// RequestConfigResponseDto here and RequestConfigBasicResponseDto below.
    /// </summary>
    public async Task<IEnumerable<RequestConfigResponseDto>> GetAllRestAsync(Guid apiConfigId)
    {
        return await _requestConfigRepository.GetAllRestAsync(apiConfigId);
    }

    public async Task<IEnumerable<RequestConfigBasicResponseDto>> GetAllBasicRestAsync(Guid apiConfigId)
    {
        return await _requestConfigRepository.GetAllBasicRestAsync(apiConfigId);
    }

    /// <summary>
    /// Creates a request configuration together with its properties and placeholder body in one
    /// repository call and returns the new Id.
    /// </summary>
    public async Task<Guid> CreateRequestConfigWithChildrenRestAsync(Guid apiConfigId, Guid restEndpointId, List<PropertyRequestDto> properties, string placeholderBody, string modifiedBy)
    {
        if (string.IsNullOrWhiteSpace(modifiedBy)) modifiedBy = string.Empty;
        return await _requestConfigRepository.CreateRequestConfigWithChildrenRestAsync(apiConfigId, restEndpointId, properties, placeholderBody, modifiedBy);
    }

    /// <summary>
    /// Update counterpart of the create above; requestConfigId names the configuration to change,
    /// and the other arguments match the create.
    /// </summary>
    public async Task<Guid> UpdateRequestConfigWithChildrenRestAsync(Guid requestConfigId, Guid apiConfigId, Guid restEndpointId, List<PropertyRequestDto> properties, string placeholderBody, string modifiedBy)
    {
        if (string.IsNullOrWhiteSpace(modifiedBy)) modifiedBy = string.Empty;
        return await _requestConfigRepository.UpdateRequestConfigWithChildrenRestAsync(requestConfigId, apiConfigId, restEndpointId, properties, placeholderBody, modifiedBy);
    }

    /// <summary>
    /// The repository does the soft delete; its boolean result is returned unchanged.
    /// </summary>
    public async Task<bool> SoftDeleteRestAsync(Guid id)
    {
        return await _requestConfigRepository.SoftDeleteRestAsync(id);
    }

    public async Task<Guid> UpdateRestAsync(RequestConfigUpdateRequestDto model, string modifiedBy)
    {
        if (string.IsNullOrWhiteSpace(modifiedBy)) modifiedBy = string.Empty;
        return await _requestConfigRepository.UpdateRestAsync(model, modifiedBy);
    }

    /// <summary>
    /// The result can be null when the repository finds nothing, so callers must check it.
    /// </summary>
    public async Task<RequestConfigResponseDto?> GetByIdRestAsync(Guid id)
    {
        return await _requestConfigRepository.GetByIdRestAsync(id);
    }

    public async Task<Guid> GetMappingIdRestAsync(Guid id)
    {
        return await _requestConfigRepository.GetMappingIdRestAsync(id);
    }

    public async Task<RequestConfigResponseModel> GetByNameAsync(string name)
    {
        return await _requestConfigRepository.GetByNameAsync(name);
    }

    public async Task<IEnumerable<RequestConfigSummaryDto>> GetAvailableRequestsAsync()
    {
        return await _requestConfigRepository.GetAvailableRequestsAsync();
    }
}
