/*
 * Turns an API call's request and response text into a log row. Both bodies are encoded as UTF-8
 * bytes and the protocol enum is stored as its integer value. The repository then inserts the row
 * and returns its Id. The two overloads differ only in whether a request configuration Id is
 * recorded; without it, the model's default Guid.Empty is kept.
 */
using Obnonia.ApiConnector.Optimizely.Core.Common.Enums;
using Obnonia.ApiConnector.Optimizely.Core.Features.RequestLogging.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.RequestLogging.Repository;
using System.Text;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.RequestLogging.Service
{
    public class RequestLoggingService : IRequestLoggingService
    {
        private readonly IApiRequestLogRepository _requestLogRepository;

        public RequestLoggingService(IApiRequestLogRepository requestLogRepository)
        {
            _requestLogRepository = requestLogRepository;
        }

        public async Task<Guid> LogRequest(string requestBody, string responseBody, ApiProtocol apiProtocol)
        {
            // User, Source and TraceId are not set here, so they keep the model defaults: empty
            // strings and Source 1. Encoding.UTF8.GetBytes throws ArgumentNullException if either
            // body is null.
            var request = new ApiRequestLogRequestModel
            {
                RequestBody = Encoding.UTF8.GetBytes(requestBody),
                ResponseBody = Encoding.UTF8.GetBytes(responseBody),
                ApiProtocol = (int)apiProtocol
            };

            var result = await _requestLogRepository.AddAsync(request);
            return result;
        }

        /// <summary>
        /// Same as the first overload, but ties the log row to the given request configuration Id.
        /// </summary>
        public async Task<Guid> LogRequest(string requestBody, string responseBody, ApiProtocol apiProtocol, Guid requestConfigId)
        {
            var request = new ApiRequestLogRequestModel
            {
                RequestBody = Encoding.UTF8.GetBytes(requestBody),
                ResponseBody = Encoding.UTF8.GetBytes(responseBody),
                ApiProtocol = (int)apiProtocol,
                RequestConfigId = requestConfigId
            };

            var result = await _requestLogRepository.AddAsync(request);
            return result;
        }
    }
}
