/*
 * Describes one response header with text fields and an untyped example value.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.RestSchema.Data;

public class RestHeaderModel
{
    public string Description { get; set; }
    public string Type { get; set; }
    public string Format { get; set; }
    public object Example { get; set; }
}
