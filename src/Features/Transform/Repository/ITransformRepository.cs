using Obnonia.ApiConnector.Optimizely.Core.Features.Transform.Data;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.Transform.Repository
{
    /// <summary>
    /// Data-access contract for transforms stored in the database:
    /// saving, retrieving by mapping, and soft-deleting.
    /// </summary>
    public interface ITransformRepository
    {
        /// <summary>
        /// Saves a new transform record (or updates an existing one) for a request-config/schema mapping.
        /// </summary>
        /// <param name="model">Transform data containing the JSON node and transform body.</param>
        /// <param name="RequestConfigRequestSchemaMappingId">The mapping this transform belongs to.</param>
        /// <param name="modifiedBy">Name of the user performing the operation.</param>
        /// <returns></returns>
        Task<IEnumerable<TransformResponseModel>> SaveAsync(TransformsRequestModel model, Guid RequestConfigRequestSchemaMappingId, string modifiedBy);

        /// <summary>
        /// Returns all transforms attached to a specific mapping.
        /// </summary>
        /// <param name="RequestConfigRequestSchemaMappingId">The mapping it belongs to.</param>
        /// <returns></returns>
        Task<IEnumerable<TransformResponseModel>> GetTransformsByMappingId(Guid RequestConfigRequestSchemaMappingId);

        /// <summary>
        /// Soft-deletes a transform by its GUID.
        /// </summary>
        /// <param name="transformId">GUID of the transform to delete.</param>
        /// <param name="modifiedBy">Name of the user performing the operation.</param>
        /// <returns></returns>
        Task DeleteTransform(Guid transformId, string modifiedBy);
    }
}
