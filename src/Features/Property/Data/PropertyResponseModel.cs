/*
 * One stored placeholder field as read back, with the same fields as the request model, including
 * XmlNamespace.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.Property.Data;

public class PropertyResponseModel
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
