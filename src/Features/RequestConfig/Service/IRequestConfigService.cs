using Obnonia.ApiConnector.Optimizely.Core.Entities;
using Obnonia.ApiConnector.Optimizely.Core.Features.Property.Data.REST;
using Obnonia.ApiConnector.Optimizely.Core.Features.RequestConfig.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.RequestConfig.Data.REST;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.RequestConfig.Service
{
    /// <summary>
    /// High-level service for managing request configurations: CRUD operations,
    /// gateway schema mappings, and retrieving success/failure response templates.
    /// </summary>
    public interface IRequestConfigService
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
        /// Returns the raw <see cref="Entities.RequestConfig"/> entity by numeric ID.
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
        /// Creates a new request configuration or updates the name of an existing one.
        /// </summary>
        /// <param name="model">Request configuration data to persist.</param>
        /// <param name="modifiedBy">Name of the user performing the operation.</param>
        /// <returns></returns>
        Task<Guid> SaveAsync(RequestConfigRequestModel model, string modifiedBy);

        /// <summary>
        /// Creates a new request-config/schema mapping (or reuses an existing one) and stores
        /// the associated placeholder body used for request preview and sending.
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
        /// Returns the JSON-decoded success response body for the given request config,
        /// or an empty string if not found or decoding fails.
        /// </summary>
        /// <param name="requestConfigId">String representation of the numeric request config ID.</param>
        /// <returns></returns>
        Task<string> GetSuccessResponseAsync(string requestConfigId);

        /// <summary>
        /// Returns the JSON-decoded failure response body for the given request config,
        /// or an empty string if not found or decoding fails.
        /// </summary>
        /// <param name="requestConfigId">String representation of the numeric request config ID.</param>
        /// <returns></returns>
        Task<string> GetFailureResponseAsync(string requestConfigId);
        
        /// <summary>
        /// Returns all non-deleted request configs (REST/standard) for the given API configuration.
        /// </summary>
        /// <param name="apiConfigId">GUID of the parent API configuration.</param>
        /// <returns></returns>
        Task<IEnumerable<RequestConfigResponseDto>> GetAllRestAsync(Guid apiConfigId);

        /// <summary>
        /// Returns all non-deleted REST request configs that have a REST-type request scheme attached,
        /// and have a GET or POST status record with status = 1, grouped by REST endpoint.
        /// </summary>
        /// <param name="apiConfig">GUID of the parent API configuration.</param>
        /// <returns></returns>
        Task<IEnumerable<RequestConfigBasicResponseDto>> GetAllBasicRestAsync(Guid apiConfig);

        /// <summary>
        /// Returns a single non-deleted request config (REST/standard) by GUID.
        /// </summary>
        /// <param name="id">GUID of the request configuration.</param>
        /// <returns></returns>
        Task<RequestConfigResponseDto> GetByIdRestAsync(Guid id);

        /// <summary>
        /// Creates a new request config along with its mapping and local REST properties in one operation.
        /// </summary>
        /// <param name="apiConfigId">GUID of the parent API configuration.</param>
        /// <param name="restEndpointId">GUID of the target REST endpoint.</param>
        /// <param name="properties">Local REST properties to attach via the new mapping.</param>
        /// <param name="placeholderBody">JSON body placeholder for request preview.</param>
        /// <param name="modifiedBy">Name of the user performing the operation.</param>
        /// <returns></returns>
        Task<Guid> CreateRequestConfigWithChildrenRestAsync(Guid apiConfigId, Guid restEndpointId, List<PropertyRequestDto> properties, string placeholderBody, string modifiedBy);
        
        /// <summary>
        /// Updates an existing request config along with its mapping and local REST properties in one operation.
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
        /// Soft deletes a request config (and its children) by GUID.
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
        /// Validates and updates mutable properties of an existing request config.
        /// </summary>
        /// <param name="model">Update model containing the target GUID and new property values.</param>
        /// <param name="modifiedBy">Name of the user performing the update.</param>
        /// <returns></returns>
        Task<Guid> UpdateRestAsync(Data.REST.RequestConfigUpdateRequestDto model, string modifiedBy);

        /// <summary>
        /// Returns a request configuration by exact name match with parent API config and status graph.
        /// </summary>
        /// <param name="name">Exact request name to match.</param>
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
