using Obnonia.ApiConnector.Optimizely.Core.Features.RestSchema.Data;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.RestSchema.Repository
{
    /// <summary>
    /// Data-access contract for REST schema documents (OpenAPI / Swagger).
    /// </summary>
    public interface IRestSchemaRepository
    {
        /// <summary>
        /// Returns all non-deleted REST schemas.
        /// </summary>
        /// <returns></returns>
        Task<IEnumerable<RestSchemaResponseModel>> GetAllAsync();

        /// <summary>
        /// Returns a single non-deleted REST schema by GUID, or <c>null</c> if not found.
        /// </summary>
        /// <param name="id">GUID of the schema.</param>
        /// <returns></returns>
        Task<RestSchemaResponseModel?> GetByIdAsync(string id);

        /// <summary>
        /// Creates a new REST schema or updates the content of an existing one
        /// (soft-deleting the old record). Returns the GUID of the persisted schema.
        /// </summary>
        /// <param name="model">Schema data containing the schema document content.</param>
        /// <param name="modifiedBy">Name of the user performing the operation.</param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        Task<string> SaveAsync(RestSchemaRequestModel model, string modifiedBy);

        /// <summary>
        /// Soft-deletes a REST schema by its GUID.
        /// </summary>
        /// <param name="id">GUID of the schema to delete.</param>
        /// <param name="modifiedBy">Name of the user performing the operation.</param>
        /// <returns>Whether the schema was deleted.</returns>
        Task<bool> DeleteAsync(string id, string modifiedBy);
    }
}
