using Obnonia.ApiConnector.Optimizely.Core.Common.Enums;
using Obnonia.ApiConnector.Optimizely.Core.Features.RequestLogging.Data;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.RequestLogging.Service
{
    /// <summary>
    /// Service for logging API request and response exchanges.
    /// </summary>
    public interface IRequestLoggingService
    {
        /// <summary>
        /// Logs an API request and response with no specific request config association.
        /// </summary>
        /// <param name="requestBody">The request body to log.</param>
        /// <param name="responseBody">The response body (success or failure) to log.</param>
        /// <param name="apiProtocol">Source protocol (Optimizely or Gateway).</param>
        /// <returns></returns>
        Task<Guid> LogRequest(string requestBody, string responseBody, ApiProtocol apiProtocol);

        /// <summary>
        /// Logs an API request and response associated with a specific request config.
        /// </summary>
        /// <param name="requestBody">The request body to log.</param>
        /// <param name="responseBody">The response body (success or failure) to log.</param>
        /// <param name="apiProtocol">Source protocol (Optimizely or Gateway).</param>
        /// <param name="requestConfigId">GUID of the associated request config (stored as numeric ID).</param>
        /// <returns></returns>
        Task<Guid> LogRequest(string requestBody, string responseBody, ApiProtocol apiProtocol, Guid requestConfigId);
    }
}
