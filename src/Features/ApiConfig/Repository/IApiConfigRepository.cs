/*
 * Persistence contract for API configs in two groups. The older SOAP members work on request and
 * response models with string ids; the REST members work on DTOs with Guid ids. Every save method
 * takes the modifying user's name and returns the saved config id as text.
 * SaveWithEndpointsRestAsync creates a config and UpdateWithEndpointsRestAsync updates one, each
 * writing the config together with its endpoint summaries and their headers.
 */
using Obnonia.ApiConnector.Optimizely.Core.Common.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Data.REST;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Repository
{
    public interface IApiConfigRepository
    {
        // Legacy SOAP
        Task<IEnumerable<ApiConfigResponseModel>> GetAllAsync();
        /// <summary>
        /// Takes the id as a string, unlike the Guid-based REST lookups, and may return null.
        /// </summary>
        Task<ApiConfigResponseModel?> GetByIdAsync(string id);
        
        // REST
        Task<IEnumerable<IdNameDto>> GetAllRestAsync();
        /// <summary>
        /// Returns a nullable DTO, so callers must handle an id with no matching config.
        /// </summary>
        Task<ApiConfigResponseDto?> GetByIdRestAsync(Guid id);
        /// <summary>
        /// Returns the schema data for a config as nullable text rather than as a parsed object.
        /// </summary>
        Task<string?> GetSchemaDataRestAsync(Guid id);
        /// <summary>
        /// Reports the outcome as a bool in the return value.
        /// </summary>
        Task<bool> SoftDeleteRestAsync(Guid id);
        /// <summary>
        /// Accepts a nullable Guid. The service exposes the same check as ExistsRestAsync.
        /// </summary>
        Task<bool> ExistsAsync(Guid? id);
        
        /// <summary>
        /// Takes the full model with nested request configurations and headers.
        /// </summary>
        Task<string> SaveAsync(ApiConfigRequestModel model, string modifiedBy);
        /// <summary>
        /// Takes the flat DTO only, without endpoints or headers.
        /// </summary>
        Task<string> SaveRestAsync(ApiConfigRequestDto model, string modifiedBy);

        /// <summary>
        /// Saves a new API config together with its RequestConfig configurations and Headers in a single optimized transaction
        /// </summary>
        /// <param name="model">The API config to save</param>
        /// <param name="endpoints">List of RequestConfig configurations with their headers</param>
        /// <param name="modifiedBy">User making the change</param>
        /// <returns>The saved API config ID as string</returns>
        Task<string> SaveWithEndpointsRestAsync(ApiConfigRequestDto model, List<Features.RestEndpoint.Data.RestEndpointRequestSummaryDto> endpoints, string modifiedBy);

        /// <summary>
        /// Updates an existing API config with its RequestConfig configurations and Headers in a single optimized UPDATE transaction.
        /// </summary>
        /// <param name="model">The API config to update</param>
        /// <param name="endpoints">List of RequestConfig configurations with their headers</param>
        /// <param name="modifiedBy">User making the change</param>
        /// <returns>The updated API config ID as string</returns>
        Task<string> UpdateWithEndpointsRestAsync(ApiConfigRequestDto model, List<Features.RestEndpoint.Data.RestEndpointRequestSummaryDto> endpoints, string modifiedBy);
    }
}
