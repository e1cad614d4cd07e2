/*
 * Holds an untyped schema and examples for one string-keyed content entry.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.RestSchema.Data;

public class RestMediaTypeModel
{
    public object Schema { get; set; }
    public object Example { get; set; }
    public Dictionary<string, object> Examples { get; set; }
}
