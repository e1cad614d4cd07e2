/*
 * Describes a request body whose content entries are keyed by string. The schema repository only
 * checks it for null.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.RestSchema.Data;

public class RestRequestBodyModel
{
    public string Description { get; set; }
    public bool Required { get; set; }
    public Dictionary<string, RestMediaTypeModel> Content { get; set; }
}
