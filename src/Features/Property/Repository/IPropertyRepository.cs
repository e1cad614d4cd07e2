using Obnonia.ApiConnector.Optimizely.Core.Features.Property.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.Property.Data.REST;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.Property.Repository
{
    /// <summary>
    /// Data-access contract for reading and persisting request/response properties for request configurations.
    /// </summary>
    public interface IPropertyRepository
    {
        /// <summary>
        /// Saves a batch of properties for a given request-config/schema mapping.
        /// Existing properties (by ID) are updated (soft-deleted); new ones are inserted.
        /// </summary>
        /// <param name="model">Container with request and response property lists.</param>
        /// <param name="requestConfigRequestSchemaMappingId">The mapping this set of properties belongs to.</param>
        /// <param name="modifiedBy">Name of the user performing the save operation.</param>
        /// <returns></returns>
        Task SaveAsync(PropertiesRequestModel model, Guid requestConfigRequestSchemaMappingId, string modifiedBy);

        /// <summary>
        /// Returns all request-direction properties that belong to the specified mapping.
        /// </summary>
        /// <param name="requestConfigRequestSchemaMappingId">The mapping whose properties to fetch.</param>
        /// <returns></returns>
        Task<IEnumerable<PropertyResponseModel>> GetAllByMappingIdAsync(Guid requestConfigRequestSchemaMappingId);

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
        /// Creates or updates a set of REST properties (local) for a given mapping.
        /// </summary>
        /// <param name="properties">The REST property models to save.</param>
        /// <param name="requestConfigRequestSchemaMappingId">The target mapping.</param>
        /// <param name="modifiedBy">Name of the user performing the save operation.</param>
        /// <returns></returns>
        Task SaveRestAsync(ICollection<PropertyUpdateRequestDto> properties, Guid requestConfigRequestSchemaMappingId, string modifiedBy);
    }
}
