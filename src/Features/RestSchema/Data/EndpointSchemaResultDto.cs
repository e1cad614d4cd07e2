/*
 * Pairs a list of property definitions with a placeholder body string; both default to empty.
 */
using Obnonia.ApiConnector.Optimizely.Core.Features.Property.Data.REST;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.RestSchema.Data;

public class EndpointSchemaResultDto
{
    public List<PropertyRequestDto> Properties { get; set; } = new();
    public string PlaceholderBody { get; set; } = string.Empty;
}
