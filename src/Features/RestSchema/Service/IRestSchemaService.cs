using Obnonia.ApiConnector.Optimizely.Core.Features.RestEndpoint.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.RestSchema.Data;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.RestSchema.Service
{
    /// <summary>
    /// High-level service for managing REST schema documents and querying their OpenAPI definitions.
    /// </summary>
    public interface IRestSchemaService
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
        /// Creates a new REST schema or updates an existing one. Returns the GUID of the stored schema.
        /// </summary>
        /// <param name="model">Schema data to persist.</param>
        /// <param name="modifiedBy">Name of the user performing the operation.</param>
        /// <returns></returns>
        Task<string?> SaveAsync(RestSchemaRequestModel model, string modifiedBy);

        /// <summary>
        /// Soft-deletes a REST schema by GUID.
        /// </summary>
        /// <param name="id">GUID of the schema to delete.</param>
        /// <param name="modifiedBy">Name of the user performing the operation.</param>
        /// <returns></returns>
        Task<bool> DeleteAsync(string id, string modifiedBy);

        /// <summary>
        /// Fetches a remote OpenAPI spec from the given URL, optionally authenticating with the
        /// supplied auth method and token. Returns the raw string content of the response.
        /// </summary>
        /// <param name="schemaUrl">URL of the OpenAPI spec to fetch.</param>
        /// <param name="authMethod">Optional auth method, e.g. <c>"ApiKey"</c> or <c>"Bearer"</c>.</param>
        /// <param name="authToken">Optional API key value or bearer token used in the request header.</param>
        /// <returns></returns>
        Task<string?> LoadFromUrlAsync(string schemaUrl, string? authMethod = null, string? authToken = null);

        /// <summary>
        /// Parses and validates the structure of an OpenAPI JSON or YAML definition.
        /// </summary>
        /// <param name="schemaContent">Raw string content of the OpenAPI document.</param>
        /// <returns></returns>
        Task<(bool IsValid, List<string> Errors)> ValidateSchemaAsync(string schemaContent);

        /// <summary>
        /// Validates a test response body against the OpenAPI response schema defined for
        /// the given endpoint and HTTP method in the specified schema document.
        /// </summary>
        /// <param name="schemaId">GUID of the stored schema to validate against.</param>
        /// <param name="endpoint">OpenAPI path (e.g. <c>/users/{id}</c>).</param>
        /// <param name="method">HTTP method in lowercase (e.g. <c>"get"</c>, <c>"post"</c>).</param>
        /// <param name="responseContent">JSON response body to validate.</param>
        /// <returns></returns>
        Task<(bool IsValid, List<string> Errors)> ValidateResponseAsync(string schemaId, string endpoint, string method, string responseContent);

        /// <summary>
        /// Extracts and returns all endpoints from an OpenAPI schema document, detecting their
        /// HTTP method and checking whether they are already registered as REST endpoints.
        /// </summary>
        /// <param name="schemaContent">Raw OpenAPI JSON or YAML string content.</param>
        /// <returns></returns>
        Task<List<RestEndpointRequestSummaryDto>> GetRestApiSchemaEndpointsAsync(string schemaContent);
        
        /// <summary>
        /// Resolves an endpoint from an OpenAPI schema, extracts its request body schema and
        /// response body schema, and maps all discoverable props to <see cref="Custom.Framework.Abstract.SelectionListItem"/>.
        /// </summary>
        /// <param name="schemaContent">Raw OpenAPI JSON or YAML string content.</param>
        /// <param name="endpointPath">OpenAPI path key (e.g. <c>"/api/v3/store/inventory"</c>).</param>
        /// <param name="method">HTTP method in lowercase (e.g. <c>"get"</c>, <c>"post"</c>).</param>
        /// <returns></returns>
        Task<EndpointSchemaResultDto> FetchEndpointDetailsFromSchema(string schemaContent, string endpointPath, string method, bool indexCollectionProperties);
    }
}
