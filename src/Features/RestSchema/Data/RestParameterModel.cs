/*
 * Describes one endpoint parameter with string fields, a Required flag, and untyped default and
 * example values. The schema repository uses only the count of these.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.RestSchema.Data;

public class RestParameterModel
{
    public string Name { get; set; }
    public string In { get; set; }
    public string Type { get; set; }
    public string Format { get; set; }
    public bool Required { get; set; }
    public string Description { get; set; }
    public object DefaultValue { get; set; }
    public object Example { get; set; }
}
