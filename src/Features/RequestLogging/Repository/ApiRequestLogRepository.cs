/*
 * Persists one request log entry per call. It maps the request model onto an ApiRequestLog entity
 * and stamps Created with the current UTC time. It then adds the entity, saves right away and
 * returns the entity's Id.
 */
using Obnonia.ApiConnector.Optimizely.Core.Data;
using Obnonia.ApiConnector.Optimizely.Core.Entities;
using Obnonia.ApiConnector.Optimizely.Core.Features.RequestLogging.Data;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.RequestLogging.Repository
{
    public class ApiRequestLogRepository : IApiRequestLogRepository
    {
        private readonly IApiConnectorDataContext _context;

        public ApiRequestLogRepository(IApiConnectorDataContext context)
        {
            _context = context;
        }

        public async Task<Guid> AddAsync(ApiRequestLogRequestModel request)
        {
            // The model's ApiProtocol goes into the entity's Protocol property; the other fields
            // are copied across by matching name.
            var requestLogEntity = new ApiRequestLog
            {
                RequestBody = request.RequestBody,
                ResponseBody = request.ResponseBody,
                User = request.User,
                Protocol = request.ApiProtocol,
                TraceId = request.TraceId,
                Source = request.Source,
                Created = DateTime.UtcNow,
                RequestConfigId = request.RequestConfigId
            };

            await _context.ApiRequestLogs.AddAsync(requestLogEntity);

            // SaveChangesAsync commits every pending change this context tracks, not only the log
            // row. Id is read afterwards so it reflects the stored entity.
            await _context.SaveChangesAsync();
            return requestLogEntity.Id;
        }
    }
}
