/*
 * Input for saving a schema. The repository copies its descriptive fields and derives its
 * summaries from Endpoints, which may be null.
 */
using Obnonia.ApiConnector.Optimizely.Core.Features.RestEndpoint.Data;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.RestSchema.Data;

public class RestSchemaRequestModel
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public string SchemaType { get; set; }
    public string SchemaVersion { get; set; }
    public string SchemaContent { get; set; }
    public string BaseUrl { get; set; }
    public bool IsEnabled { get; set; } = true;
    /// <summary>
    /// Kept only when the record is first created; later saves ignore it.
    /// </summary>
    public DateTime ImportDateTime { get; set; } = DateTime.UtcNow;
    public string AuthMethod { get; set; }
    /// <summary>
    /// Neither AuthToken nor AuthHeader is copied into the stored record.
    /// </summary>
    public string AuthToken { get; set; }
    public string AuthHeader { get; set; }

    public List<RestEndpointModel> Endpoints { get; set; }
}
