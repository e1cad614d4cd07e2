namespace Obnonia.ApiConnector.Optimizely.Core.Features.RequestLogging.Repository
{
    /// <summary>
    /// Repository for reading and writing api_request records to and from
    /// a persistent data source (e.g. SQL Server).
    /// </summary>
    public interface IApiRequestLogRepository
    {
        /// <summary>
        /// Persists a new API request log record.
        /// </summary>
        /// <param name="request">Log data to persist including request/response bodies,
        /// protocol, calling source, and optional request config ID.</param>
        /// <returns></returns>
        /// <exception cref="InvalidOperationException"></exception>
        Task<Guid> AddAsync(Data.ApiRequestLogRequestModel request);
    }
}
