/*
 * One placeholder field as sent for saving. SaveAsync matches stored rows by Id and, for an
 * existing row, takes only TestValue and IsIncluded from it.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.Property.Data;

public class PropertyRequestModel
{
    public Guid Id { get; set; }

    public string? Name { get; set; }

    public string? Placeholder { get; set; }

    public string? TestValue { get; set; }

    public string? Type { get; set; }

    public bool IsNullable { get; set; }

    public bool IsIncluded { get; set; }

    public bool IsCollection { get; set; }

    public bool IsCollectionItem { get; set; }

    public string? XmlNamespace { get; set; }
    
    public int? OrderId { get; set; }
}
