// Stands in for the CMS host's API: content references, content items, folders, blocks and
// property data of EPiServer.Core, and the SaveAction, AccessLevel and SystemDefinition they use.
namespace EPiServer.Core
{
    public class ContentReference : IEquatable<ContentReference>
    {
        public static readonly ContentReference EmptyReference = new(0);

        public ContentReference(int id)
        {
            ID = id;
        }

        public int ID { get; }

        public bool Equals(ContentReference? other) => other is not null && other.ID == ID;
        public override bool Equals(object? obj) => Equals(obj as ContentReference);
        public override int GetHashCode() => ID;
        public override string ToString() => ID.ToString();
    }

    public interface IContentData
    {
    }

    public interface IContent : IContentData
    {
        string Name { get; set; }
        ContentReference ContentLink { get; set; }
        ContentReference ParentLink { get; set; }
        Guid ContentGuid { get; set; }
        int ContentTypeID { get; set; }
    }

    /// <summary>Content item of any content type; blocks and folders add nothing to it here.</summary>
    public class BasicContent : IContent
    {
        public string Name { get; set; } = string.Empty;
        public ContentReference ContentLink { get; set; } = ContentReference.EmptyReference;
        public ContentReference ParentLink { get; set; } = ContentReference.EmptyReference;
        public Guid ContentGuid { get; set; }
        public int ContentTypeID { get; set; }
    }

    public class BlockData : BasicContent
    {
    }

    public class ContentFolder : BasicContent
    {
    }

    public class PropertyData
    {
        public string Name { get; set; } = string.Empty;
        public object? Value { get; set; }
    }

    public class PropertyDataCollection : List<PropertyData>
    {
    }
}

namespace EPiServer.DataAccess
{
    public enum SaveAction
    {
        None,
        Save,
        CheckIn,
        Publish,
        ForceNewCommonDraft
    }
}

namespace EPiServer.Security
{
    public enum AccessLevel
    {
        NoAccess = 0,
        Read = 1,
        Edit = 2,
        Publish = 16,
        FullAccess = 63
    }
}

namespace EPiServer.Web
{
    using EPiServer.Core;

    public class SystemDefinition
    {
        public ContentReference GlobalAssetsRoot { get; set; } = new(3);
    }
}

namespace EPiServer
{
    using EPiServer.Core;
    using EPiServer.DataAccess;
    using EPiServer.Security;

    public interface IContentRepository
    {
        T Get<T>(ContentReference contentLink) where T : IContentData;
        IEnumerable<T> GetChildren<T>(ContentReference contentLink) where T : IContentData;
        T GetDefault<T>(ContentReference parentLink) where T : IContentData;
        T GetDefault<T>(ContentReference parentLink, int contentTypeID) where T : IContentData;
        ContentReference Save(IContent content, SaveAction action, AccessLevel access);
    }

    /// <summary>Keeps saved content in memory; new content gets the next id and a new guid.</summary>
    public class MemoryContentRepository : IContentRepository
    {
        private readonly Dictionary<int, IContent> _items = new();
        private int _lastId = 100;

        /// <summary>
        /// A missing id and a stored item of another type both throw KeyNotFoundException here,
        /// where EPiServer throws ContentNotFoundException or TypeMismatchException.
        /// </summary>
        public T Get<T>(ContentReference contentLink) where T : IContentData =>
            _items.TryGetValue(contentLink.ID, out var item) && item is T typed
                ? typed
                : throw new KeyNotFoundException($"Content {contentLink} not found");

        public IEnumerable<T> GetChildren<T>(ContentReference contentLink) where T : IContentData =>
            _items.Values.Where(i => i.ParentLink.Equals(contentLink)).OfType<T>().ToList();

        public T GetDefault<T>(ContentReference parentLink) where T : IContentData
        {
            var content = (IContent)Activator.CreateInstance<T>();
            content.ParentLink = parentLink;
            return (T)content;
        }

        /// <summary>
        /// Ignores which model the content type id stands for and always builds BasicContent, so a
        /// cast to a more specific T throws, unlike EPiServer, which creates the content type's own
        /// class.
        /// </summary>
        public T GetDefault<T>(ContentReference parentLink, int contentTypeID) where T : IContentData
        {
            IContent content = new BasicContent { ParentLink = parentLink, ContentTypeID = contentTypeID };
            return (T)content;
        }

        /// <summary>
        /// Action and access are ignored: no access check, versioning or publishing, and the
        /// caller's own instance is stored, whereas EPiServer's Get hands back read-only items.
        /// </summary>
        public ContentReference Save(IContent content, SaveAction action, AccessLevel access)
        {
            if (ContentReference.EmptyReference.Equals(content.ContentLink))
            {
                content.ContentLink = new ContentReference(++_lastId);
            }

            if (content.ContentGuid == Guid.Empty)
            {
                content.ContentGuid = Guid.NewGuid();
            }

            _items[content.ContentLink.ID] = content;
            return content.ContentLink;
        }
    }
}
