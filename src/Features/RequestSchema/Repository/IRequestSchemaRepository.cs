using Obnonia.ApiConnector.Optimizely.Core.Features.RequestSchema.Data;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.RequestSchema.Repository
{
    /// <summary>
    /// Data-access contract for request schemas (the URL template used to send a request to the gateway).
    /// </summary>
    public interface IRequestSchemaRepository
    {
        /// <summary>
        /// Creates a new request schema or updates the URL of an existing one (soft-deleting the old record).
        /// </summary>
        /// <param name="model">Schema data containing the URL to persist.</param>
        /// <param name="modifiedBy">Name of the user performing the operation.</param>
        /// <returns></returns>
        Task<RequestSchemaResponseModel?> SaveAsync(RequestSchemaRequestModel model, string modifiedBy);
    }
}
