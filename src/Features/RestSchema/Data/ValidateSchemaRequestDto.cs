/*
 * Wraps raw schema text submitted for validation.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.RestSchema.Data;

public class ValidateSchemaRequestDto
{
    public string SchemaContent { get; set; }
}
