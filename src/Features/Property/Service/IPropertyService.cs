using Obnonia.ApiConnector.Optimizely.Core.Features.Property.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.Property.Data.REST;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.Property.Service
{
    /// <summary>
    /// High-level service for managing request/response properties of a request configuration.
    /// </summary>
    public interface IPropertyService
    {
        /// <summary>
        /// Saves (creates/updates/deletes) request and response properties for a web page (mapping).
        /// </summary>
        /// <param name="model">Container with request and response property lists.</param>
        /// <param name="RequestConfigRequestSchemaMappingId">The mapping to save properties against.</param>
        /// <param name="modifiedBy">Name of the user performing the save.</param>
        /// <returns></returns>
        Task SaveAsync(PropertiesRequestModel model, Guid RequestConfigRequestSchemaMappingId, string modifiedBy);

        /// <summary>
        /// Returns all request-direction properties for a specific mapping.
        /// </summary>
        /// <param name="RequestConfigRequestSchemaMappingId">The mapping to retrieve properties for.</param>
        /// <returns></returns>
        Task<IEnumerable<PropertyResponseModel>> GetAllByMappingIdAsync(Guid RequestConfigRequestSchemaMappingId);

        /// <summary>
        /// Returns all request-direction properties for the most recently added mapping of a request config.
        /// </summary>
        /// <param name="requestConfigId">The request configuration whose active mapping properties to fetch.</param>
        /// <returns></returns>
        Task<IEnumerable<PropertyResponseModel>> GetPropertiesByRequestConfigIdAsync(Guid requestConfigId);

        /// <summary>
        /// Returns all REST-format properties (local) for the specified mapping.
        /// </summary>
        /// <param name="mappingId">The mapping whose REST properties to fetch.</param>
        /// <returns></returns>
        Task<IEnumerable<PropertyResponseDto>> GetPropertiesByMappingIdRestAsync(Guid mappingId);

        /// <summary>
        /// Saves REST properties (local) for a specific mapping.
        /// </summary>
        /// <param name="properties">The REST property models to save.</param>
        /// <param name="RequestConfigRequestSchemaMappingId">The target mapping.</param>
        /// <param name="modifiedBy">Name of the user performing the save.</param>
        /// <returns></returns>
        Task SaveRestAsync(ICollection<PropertyUpdateRequestDto> properties, Guid RequestConfigRequestSchemaMappingId, string modifiedBy);
    }
}
