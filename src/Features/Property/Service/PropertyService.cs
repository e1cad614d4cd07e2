/*
 * Thin service layer over the property repository that passes each call straight through and
 * returns the repository's result unchanged. Before either save method forwards its call, it turns
 * a null, empty or whitespace modifiedBy into an empty string, so the repository always receives a
 * non-null value.
 */
using Obnonia.ApiConnector.Optimizely.Core.Features.Property.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.Property.Data.REST;
using Obnonia.ApiConnector.Optimizely.Core.Features.Property.Repository;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.Property.Service;

public class PropertyService : IPropertyService
{
    private readonly IPropertyRepository _propertyRepository;

    public PropertyService(IPropertyRepository repository)
    {
        // A null repository fails here with ArgumentNullException instead of later at first use.
        _propertyRepository = repository ?? throw new ArgumentNullException(nameof(repository));
    }

    public async Task SaveAsync(PropertiesRequestModel model, Guid RequestConfigRequestSchemaMappingId,
        string modifiedBy)
    {
        // Example: "  " becomes "", while "editor" is passed on as is.
        if (string.IsNullOrWhiteSpace(modifiedBy)) modifiedBy = string.Empty;
        await _propertyRepository.SaveAsync(model, RequestConfigRequestSchemaMappingId, modifiedBy);
    }

    public async Task<IEnumerable<PropertyResponseModel>> GetAllByMappingIdAsync(Guid RequestConfigRequestSchemaMappingId)
    {
        return await _propertyRepository.GetAllByMappingIdAsync(RequestConfigRequestSchemaMappingId);
    }

    public async Task<IEnumerable<PropertyResponseModel>> GetPropertiesByRequestConfigIdAsync(Guid requestConfigId)
    {
        // Passes back null unchanged when the request config has no mappings, since the repository
        // returns null in that case.
        return await _propertyRepository.GetPropertiesByRequestConfigIdAsync(requestConfigId);
    }

    public async Task<IEnumerable<PropertyResponseDto>> GetPropertiesByMappingIdRestAsync(Guid mappingId)
    {
        return await _propertyRepository.GetPropertiesByMappingIdRestAsync(mappingId);
    }

    public async Task SaveRestAsync(ICollection<PropertyUpdateRequestDto> properties, Guid RequestConfigRequestSchemaMappingId, string modifiedBy)
    {
        if (string.IsNullOrWhiteSpace(modifiedBy)) modifiedBy = string.Empty;
        await _propertyRepository.SaveRestAsync(properties, RequestConfigRequestSchemaMappingId, modifiedBy);
    }
}
