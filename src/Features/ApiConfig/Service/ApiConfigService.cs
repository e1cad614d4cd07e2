/*
 * Service layer for API configs: each member hands its arguments to IApiConfigRepository, with
 * ExistsRestAsync forwarding to the repository's ExistsAsync.
 */
using Obnonia.ApiConnector.Optimizely.Core.Common.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Data.REST;
using Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Repository;
using Obnonia.ApiConnector.Optimizely.Core.Features.RestEndpoint.Data;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Service
{
    /// <summary>
    /// Holds no state besides the repository, so every result, null or not, is exactly what the
    /// repository returns.
    /// </summary>
    public class ApiConfigService(IApiConfigRepository repository) : IApiConfigService
    {
        /// <summary>
        /// A null repository fails at construction with ArgumentNullException rather than on the
        /// first call.
        /// </summary>
        private readonly IApiConfigRepository _apiConfigRepository = repository ?? throw new ArgumentNullException(nameof(repository));

        public Task<IEnumerable<ApiConfigResponseModel>> GetAllAsync() => _apiConfigRepository.GetAllAsync();

        /// <summary>
        /// This id is a string, while the REST members take a Guid. No parsing happens here, so any
        /// handling of a malformed id lies with the repository.
        /// </summary>
        public Task<ApiConfigResponseModel?> GetByIdAsync(string id) => _apiConfigRepository.GetByIdAsync(id);

        public Task<string> SaveAsync(ApiConfigRequestModel model, string modifiedBy) => _apiConfigRepository.SaveAsync(model, modifiedBy);

        public Task<IEnumerable<IdNameDto>> GetAllRestAsync() => _apiConfigRepository.GetAllRestAsync();

        public Task<ApiConfigResponseDto?> GetByIdRestAsync(Guid id) => _apiConfigRepository.GetByIdRestAsync(id);

        public Task<string?> GetSchemaDataRestAsync(Guid id) => _apiConfigRepository.GetSchemaDataRestAsync(id);

        /// <summary>
        /// The returned string is whatever identifier the repository produces for the saved config.
        /// </summary>
        public Task<string> SaveRestAsync(ApiConfigRequestDto model, string modifiedBy) => _apiConfigRepository.SaveRestAsync(model, modifiedBy);

        public Task<bool> SoftDeleteRestAsync(Guid id) => _apiConfigRepository.SoftDeleteRestAsync(id);

        /// <summary>
        /// A null id is forwarded as null; the repository decides what that means.
        /// </summary>
        public Task<bool> ExistsRestAsync(Guid? id) => _apiConfigRepository.ExistsAsync(id);

        /// <summary>
        /// The endpoint list is passed untouched, so an empty list, as the example program sends,
        /// reaches the repository empty; UpdateWithEndpointsRestAsync below behaves the same way.
        /// </summary>
        public Task<string> SaveWithEndpointsRestAsync(ApiConfigRequestDto model, List<RestEndpointRequestSummaryDto> endpoints, string modifiedBy)
            => _apiConfigRepository.SaveWithEndpointsRestAsync(model, endpoints, modifiedBy);

        public Task<string> UpdateWithEndpointsRestAsync(ApiConfigRequestDto model, List<RestEndpointRequestSummaryDto> endpoints, string modifiedBy)
            => _apiConfigRepository.UpdateWithEndpointsRestAsync(model, endpoints, modifiedBy);
    }
}
