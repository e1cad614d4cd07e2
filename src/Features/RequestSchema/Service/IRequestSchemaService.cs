using Obnonia.ApiConnector.Optimizely.Core.Features.RequestSchema.Data;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.RequestSchema.Service
{
    /// <summary>
    /// High-level service for managing request schemas (gateway URL templates).
    /// </summary>
    public interface IRequestSchemaService
    {
        /// <summary>
        /// Creates a new request schema or updates the URL of an existing one.
        /// </summary>
        /// <param name="model">Schema data containing the URL to persist.</param>
        /// <param name="modifiedBy">Name of the user performing the operation.</param>
        /// <returns></returns>
        Task<RequestSchemaResponseModel?> SaveAsync(RequestSchemaRequestModel model, string modifiedBy);
    }
}
