/*
 * Carries the id, display name and source type that the transform service reads by reflection to
 * register and list a transformer class.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.Transform;

[AttributeUsage(AttributeTargets.Class)]
public class TransformAttribute : Attribute
{
 
    public string Id { get; }
    public string DisplayName { get; }
    public Type FromType { get; }
    public TransformAttribute(string id, string displayName, Type fromType)
    {
        Id = id;
        DisplayName = displayName;
        FromType = fromType;
    }
}
