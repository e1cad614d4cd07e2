/*
 * Service contract for API configs that mirrors IApiConfigRepository member for member, with the
 * same parameters and return types. The only rename is the existence check, called ExistsRestAsync
 * here. The SOAP members use the request and response models with string ids. The REST members use
 * DTOs with Guid ids, and every save takes the modifying user's name and returns the id as text.
 */
using Obnonia.ApiConnector.Optimizely.Core.Common.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Data.REST;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Service
{
    public interface IApiConfigService
    {
        // Legacy SOAP
        Task<IEnumerable<ApiConfigResponseModel>> GetAllAsync();
        /// <summary>
        /// Looks up by string id and may return null.
        /// </summary>
        Task<ApiConfigResponseModel?> GetByIdAsync(string id);
        /// <summary>
        /// Saves the full model, including nested request configurations, and returns the id as
        /// text.
        /// </summary>
        Task<string> SaveAsync(ApiConfigRequestModel model, string modifiedBy);
        
        // REST
        Task<IEnumerable<IdNameDto>> GetAllRestAsync();
        /// <summary>
        /// Nullable result: an unknown Guid yields no DTO rather than an exception in the
        /// signature.
        /// </summary>
        Task<ApiConfigResponseDto?> GetByIdRestAsync(Guid id);
        /// <summary>
        /// Returns schema data as nullable text.
        /// </summary>
        Task<string?> GetSchemaDataRestAsync(Guid id);
        /// <summary>
        /// Saves only the flat DTO; endpoints and headers go through the WithEndpoints methods.
        /// </summary>
        Task<string> SaveRestAsync(ApiConfigRequestDto model, string modifiedBy);
        /// <summary>
        /// Reports the soft delete outcome as a bool.
        /// </summary>
        Task<bool> SoftDeleteRestAsync(Guid id);
        /// <summary>
        /// Same check as the repository's ExistsAsync, which also accepts a nullable id.
        /// </summary>
        Task<bool> ExistsRestAsync(Guid? id);
        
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
