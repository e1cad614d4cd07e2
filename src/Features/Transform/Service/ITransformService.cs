using Obnonia.ApiConnector.Optimizely.Core.Features.Transform.Data;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.Transform.Service
{
    /// <summary>
    /// High-level service for managing transforms: loading the available transform implementations,
    /// persisting transform assignments, and executing transforms against gateway response content.
    /// </summary>
    public interface ITransformService
    {
        /// <summary>
        /// Uses reflection to discover all classes implementing <see cref="ITransform"/> in the exact same assembly,
        /// using the same admin login credentials in the ConfigurationParameter configuration checking the AssemblyName.
        /// The Data returned from this GetTransformsAsync is the name and the object to use for calling the Execute in the ITransform Interface,
        /// so they can be stored and used later on. Instead of just removing the Class name when using Assembly.GetTypes().Name. The .Name is also used to transform into DTO.
        /// </summary>
        /// <returns></returns>
        Task<Dictionary<string, ITransform>> GetTransformsAsync();
        
        /// <summary>
        /// Creates a transform DTO list to use for returning to the UI.
        /// </summary>
        /// <returns></returns>
        Task<IEnumerable<TransformResponse>> GetTransformsListAsync();
        
        /// <summary>
        /// Fetches all the transforms that belongs to the specific mapping.
        /// </summary>
        /// <param name="RequestConfigRequestSchemaMappingId"></param>
        /// <returns></returns>
        Task<IEnumerable<TransformResponseModel>> GetTransformsByMappingId(Guid RequestConfigRequestSchemaMappingId);

        /// <summary>
        /// Creates or updates the transforms and uses the to store in the database.
        /// </summary>
        /// <param name="model"></param>
        /// <param name="RequestConfigRequestSchemaMappingId"></param>
        /// <param name="modifiedBy"></param>
        /// <returns></returns>
        Task<IEnumerable<TransformResponseModel>> SaveAsync(TransformsRequestModel model, Guid RequestConfigRequestSchemaMappingId, string modifiedBy);

        /// <summary>
        /// Transforms the content with the body/value from the transform.
        /// </summary>
        /// <param name="transformId"></param>
        /// <param name="transformBody"></param>
        /// <param name="nodePath"></param>
        /// <returns></returns>
        Task<string> Transform(string transformId, string transformBody, string nodePath);
        
        /// <summary>
        /// Marks the transform as deleted.
        /// </summary>
        /// <param name="transformId"></param>
        /// <param name="modifiedBy"></param>
        /// <returns></returns>
        Task DeleteTransform(Guid transformId, string modifiedBy);
    }
}
