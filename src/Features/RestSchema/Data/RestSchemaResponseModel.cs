/*
 * Stored form of a schema: copied request fields, audit fields, and values derived from the
 * request's endpoints at save time.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.RestSchema.Data;

public class RestSchemaResponseModel
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public string SchemaType { get; set; }
    public string SchemaVersion { get; set; }
    public string SchemaContent { get; set; }
    public string BaseUrl { get; set; }
    public bool IsEnabled { get; set; }
    public DateTime ImportDateTime { get; set; }
    public DateTime Modified { get; set; }
    public string ModifiedBy { get; set; }
    /// <summary>
    /// Soft-delete flag. Flagged records stay in the list but are left out of reads.
    /// </summary>
    public bool IsDeleted { get; set; }

    // Calculated fields
    public int EndpointCount { get; set; }
    public List<string> SupportedMethods { get; set; }
    public List<string> Tags { get; set; }
    public string AuthMethod { get; set; }
    /// <summary>
    /// Set to true with an empty error list on every save; nothing in the repository validates.
    /// </summary>
    public bool IsValid { get; set; }
    public List<string> ValidationErrors { get; set; }

    // Endpoint summary information
    public List<RestEndpointSummary> EndpointSummaries { get; set; }
}

/// <summary>
/// One endpoint reduced to counts and flags, with Tags shared with the endpoint it came from.
/// </summary>
public class RestEndpointSummary
{
    public string Path { get; set; }
    public string Method { get; set; }
    public string OperationId { get; set; }
    public string Summary { get; set; }
    public List<string> Tags { get; set; }
    public bool RequiresAuth { get; set; }
    public int ParameterCount { get; set; }
    public bool HasRequestBody { get; set; }
    public int ResponseCount { get; set; }
}
