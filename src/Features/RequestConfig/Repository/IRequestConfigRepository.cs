using Obnonia.ApiConnector.Optimizely.Core.Entities;
using Obnonia.ApiConnector.Optimizely.Core.Features.Property.Data.REST;
using Obnonia.ApiConnector.Optimizely.Core.Features.RequestConfig.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.RequestConfig.Data.REST;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.RequestConfig.Repository
{
    /// <summary>
    /// Data-access contract for request configurations: reading, creating, updating,
    /// soft-deleting, and retrieving success/failure response templates.
    /// </summary>
    public interface IRequestConfigRepository
    {
        /// <summary>
        /// Returns all non-deleted request configurations.
        /// </summary>
        /// <returns></returns>
        Task<IEnumerable<RequestConfigResponseModel>> GetAllAsync();

        /// <summary>
        /// Returns all non-deleted request configurations synchronously.
        /// </summary>
        /// <returns></returns>
        IEnumerable<RequestConfigResponseModel> GetAll();

        /// <summary>
        /// Returns the raw <see cref="Entities.RequestConfig"/> entity by numeric ID with
        /// all property-level relations eagerly loaded.
        /// </summary>
        /// <param name="id">String representation of the GUID identifier.</param>
        /// <returns></returns>
        Task<Entities.RequestConfig> GetByIdAsync(string id);

        /// <summary>
        /// Returns a request configuration by its numeric string ID, mapped to a response model.
        /// </summary>
        /// <param name="id">String representation of the GUID identifier.</param>
        /// <returns></returns>
        Task<RequestConfigResponseModel> GetRequestConfigByIdAsync(string id);

        /// <summary>
        /// Returns all request configurations whose Optimizely content GUID matches the given value.
        /// </summary>
        /// <param name="id">Optimizely content GUID.</param>
        /// <returns></returns>
        Task<IEnumerable<RequestConfigResponseModel>> GetAllByIdAsync(Guid id);

        /// <summary>
        /// Creates a new request configuration, or updates the name of an existing one
        /// identified by the same Optimizely content GUID.
        /// </summary>
        /// <param name="model">Request configuration data to persist.</param>
        /// <param name="modifiedBy">Name of the user performing the operation.</param>
        /// <returns></returns>
        Task<Guid> SaveAsync(RequestConfigRequestModel model, string modifiedBy);

        /// <summary>
        /// Creates a new request-config/schema mapping (or reuses an existing one) and
        /// optionally stores the placeholder body that will be used for request preview/sending.
        /// </summary>
        /// <param name="model">Mapping data including request config ID, API config ID, method, and endpoint.</param>
        /// <param name="modifiedBy">Name of the user performing the operation.</param>
        /// <returns></returns>
        Task<string> SaveMappingAsync(RequestConfigRequestSchemaMappingRequestModel model, string modifiedBy);
        
        /// <summary>
        /// Returns the request configuration that owns the mapping of the specified property.
        /// </summary>
        /// <param name="propertyId">GUID of the Optimizely property.</param>
        /// <returns></returns>
        Task<RequestConfigResponseModel> GetRequestConfigByPropertyId(Guid propertyId);

        /// <summary>
        /// Returns the raw bytes of the success response body stored for the most recently added
        /// mapping of the specified request configuration, or <c>null</c> if not found.
        /// </summary>
        /// <param name="requestConfigId">String representation of the numeric request config ID.</param>
        /// <returns></returns>
        Task<byte[]> GetSuccessResponseAsync(string requestConfigId);

        /// <summary>
        /// Returns the raw bytes of the failure response body stored for the most recently added
        /// mapping of the specified request configuration, or <c>null</c> if not found.
        /// </summary>
        /// <param name="requestConfigId">String representation of the numeric request config ID.</param>
        /// <returns></returns>
        Task<byte[]> GetFailureResponseAsync(string requestConfigId);
        
        /// <summary>
        /// Returns all non-deleted request configs (REST/standard) for the given API configuration,
        /// including request schemes with auth headers and properties.
        /// </summary>
        /// <param name="apiConfigId">GUID of the parent API configuration.</param>
        /// <returns></returns>
        Task<IEnumerable<RequestConfigResponseDto>> GetAllRestAsync(Guid apiConfigId);

        /// <summary>
        /// Returns a single non-deleted request config (REST/standard) by GUID,
        /// with its endpoint, rest endpoint, schema, and active mapping loaded.
        /// </summary>
        /// <param name="id">GUID of the request configuration.</param>
        /// <returns></returns>
        Task<RequestConfigResponseDto> GetByIdRestAsync(Guid id);

        /// <summary>
        /// Returns basic summaries of the non-deleted REST request configs for the given API configuration.
        /// </summary>
        /// <param name="apiConfigId">GUID of the parent API configuration.</param>
        /// <returns></returns>
        Task<IEnumerable<RequestConfigBasicResponseDto>> GetAllBasicRestAsync(Guid apiConfigId);

        /// <summary>
        /// Creates a new request config with its mapping and local REST properties in one operation.
        /// </summary>
        /// <param name="apiConfigId">GUID of the parent API configuration.</param>
        /// <param name="restEndpointId">GUID of the target REST endpoint.</param>
        /// <param name="properties">Local REST properties to attach via the new mapping.</param>
        /// <param name="placeholderBody">JSON body placeholder for request preview.</param>
        /// <param name="modifiedBy">Name of the user performing the operation.</param>
        /// <returns></returns>
        Task<Guid> CreateRequestConfigWithChildrenRestAsync(Guid apiConfigId, Guid restEndpointId, List<PropertyRequestDto> properties, string placeholderBody, string modifiedBy);
        
        /// <summary>
        /// Updates an existing request config with its mapping and local REST properties in one operation.
        /// </summary>
        /// <param name="requestConfigId">GUID of the request configuration to update.</param>
        /// <param name="apiConfigId">GUID of the parent API configuration.</param>
        /// <param name="restEndpointId">GUID of the target REST endpoint.</param>
        /// <param name="properties">Local REST properties for the new mapping.</param>
        /// <param name="placeholderBody">JSON body placeholder for request preview.</param>
        /// <param name="modifiedBy">Name of the user performing the operation.</param>
        /// <returns></returns>
        Task<Guid> UpdateRequestConfigWithChildrenRestAsync(
            Guid requestConfigId,
            Guid apiConfigId,
            Guid restEndpointId,
            List<PropertyRequestDto> properties,
            string placeholderBody,
            string modifiedBy);

        /// <summary>
        /// Soft deletes a request config.
        /// </summary>
        /// <param name="id">GUID of the request configuration.</param>
        /// <returns></returns>
        Task<bool> SoftDeleteRestAsync(Guid id);
        
        /// <summary>
        /// Returns the GUID of the most recently created mapping for a given request config.
        /// </summary>
        /// <param name="id">GUID of the request configuration.</param>
        /// <returns></returns>
        Task<Guid> GetMappingIdRestAsync(Guid id);
        
        /// <summary>
        /// Updates mutable properties of an existing request config.
        /// </summary>
        /// <param name="model">Update model containing the target GUID and new property values.</param>
        /// <param name="modifiedBy">Name of the user performing the update.</param>
        /// <returns></returns>
        Task<Guid> UpdateRestAsync(RequestConfigUpdateRequestDto model, string modifiedBy);



        /// <summary>
        /// Returns a request configuration by exact name match with parent API config and status graph.
        /// </summary>
        /// <param name="name">Exact name to match.</param>
        /// <returns></returns>
        Task<RequestConfigResponseModel> GetByNameAsync(string name);

        /// <summary>
        /// Returns lightweight summaries of all non-deleted request configurations across all API configs.
        /// Used by the customer portal's schema-sync lookup flow.
        /// </summary>
        /// <returns></returns>
        Task<IEnumerable<RequestConfigSummaryDto>> GetAvailableRequestsAsync();
    }
}
