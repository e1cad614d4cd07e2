// Stands in for the CMS host's API: content types, property definitions and property settings of
// EPiServer.DataAbstraction and its settings namespaces, with repositories that keep what is saved
// in memory so that a later load returns it.
namespace EPiServer.Core.PropertySettings
{
    public interface IPropertySettings
    {
    }

    /// <summary>
    /// Only the id and settings are kept; displayName, description, isGlobal and isDefault are
    /// dropped, though EPiServer's wrapper exposes them as properties.
    /// </summary>
    public class PropertySettingsWrapper(Guid id, string displayName, string description, bool isGlobal,
        bool isDefault, IPropertySettings propertySettings)
    {
        public Guid Id { get; } = id;
        public IPropertySettings PropertySettings { get; } = propertySettings;
    }

    public class PropertySettingsContainer(Guid id)
    {
        public Guid Id { get; } = id;
        public List<PropertySettingsWrapper> Settings { get; } = new();

        public void AddSettings(PropertySettingsWrapper wrapper) => Settings.Add(wrapper);
    }

    public interface IPropertySettingsRepository
    {
        void Save(PropertySettingsContainer container);
        bool TryGetContainer(Guid id, out PropertySettingsContainer? container);
    }

    public class MemoryPropertySettingsRepository : IPropertySettingsRepository
    {
        private readonly Dictionary<Guid, PropertySettingsContainer> _containers = new();

        public void Save(PropertySettingsContainer container) => _containers[container.Id] = container;

        public bool TryGetContainer(Guid id, out PropertySettingsContainer? container) =>
            _containers.TryGetValue(id, out container);
    }
}

namespace EPiServer.SpecializedProperties.PropertySettings
{
    using EPiServer.Core.PropertySettings;

    public class MultipleOptionsListSettings : IPropertySettings
    {
        public Dictionary<string, string> ListOptions { get; set; } = new();
    }
}

namespace EPiServer.DataAbstraction
{
    public enum DefaultValueType
    {
        None,
        Value,
        Inherit
    }

    public class PropertyDefinitionType
    {
    }

    public class ContentType
    {
        public int ID { get; set; }
        public string Name { get; set; } = string.Empty;
    }

    public class PropertyDefinition
    {
        public int ID { get; set; }
        public string Name { get; set; } = string.Empty;
        public Guid SettingsID { get; set; }
    }

    public interface IContentTypeRepository
    {
        ContentType? Load(string name);
        void Save(ContentType contentType);
    }

    public interface IPropertyDefinitionRepository
    {
        PropertyDefinition? Load(int id);
        void Save(PropertyDefinition propertyDefinition);
    }

    public class MemoryContentTypeRepository : IContentTypeRepository
    {
        private readonly Dictionary<string, ContentType> _types = new(StringComparer.OrdinalIgnoreCase);

        public ContentType? Load(string name) => _types.GetValueOrDefault(name);

        public void Save(ContentType contentType)
        {
            if (contentType.ID == 0)
            {
                // A new id is the count of saved types plus one, where EPiServer takes it from its
                // database.
                contentType.ID = _types.Count + 1;
            }

            _types[contentType.Name] = contentType;
        }
    }

    public class MemoryPropertyDefinitionRepository : IPropertyDefinitionRepository
    {
        private readonly Dictionary<int, PropertyDefinition> _definitions = new();

        public PropertyDefinition? Load(int id) => _definitions.GetValueOrDefault(id);

        public void Save(PropertyDefinition propertyDefinition)
        {
            if (propertyDefinition.ID == 0)
            {
                propertyDefinition.ID = _definitions.Count + 1;
            }

            _definitions[propertyDefinition.ID] = propertyDefinition;
        }
    }
}
