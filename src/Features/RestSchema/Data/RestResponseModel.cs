/*
 * Describes one response, with its content entries and headers each keyed by string.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.RestSchema.Data;

public class RestResponseModel
{
    public string Description { get; set; }
    public Dictionary<string, RestMediaTypeModel> Content { get; set; }
    public Dictionary<string, RestHeaderModel> Headers { get; set; }
}
