/*
 * Creates a folder chain and two linked blocks that tie an API request configuration to a mapping
 * model instance. It also fills XML request templates whose element text is a bracketed
 * placeholder such as [Order.Id]. The enumerable overload of MapRequest takes matching properties
 * in order for each placeholder and removes elements left without a value. It then prunes emptied
 * ancestors and collection items whose shape differs from the first item. The
 * PropertyDataCollection overload only substitutes values.
 */
using EPiServer;
using EPiServer.DataAccess;
using EPiServer.DataAbstraction;
using EPiServer.Security;
using EPiServer.Web;
using Obnonia.ApiConnector.Optimizely.Core.Common;
using Obnonia.ApiConnector.Optimizely.Core.Features.Caching;
using Obnonia.ApiConnector.Optimizely.Core.Features.RequestConfig.Service;
using Obnonia.ApiConnector.Optimizely.Core.Models;
using Obnonia.ApiConnector.Optimizely.Shared.Features.RequestMapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using EPiServer.Core;
using Microsoft.Extensions.Logging;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.ModelMapper.Service
{
    public class ModelMapperService: IModelMapperService
    {
        private readonly ICacheWrapper _cacheWrapper;
        private readonly IContentTypeRepository _contentTypeRepository;
        private readonly IContentRepository _contentRepository;
        private readonly IRequestConfigService _requestConfigService;
        private readonly ILogger<ModelMapperService> _logger;
        private readonly SystemDefinition _systemDefinition;
        public ModelMapperService(
            ICacheWrapper cacheWrapper,
            IContentTypeRepository contentTypeRepository,
            IContentRepository contentRepository,
            IRequestConfigService requestConfigService,
            ILogger<ModelMapperService> logger,
            SystemDefinition systemDefinition)
        {
            _cacheWrapper = cacheWrapper ?? throw new ArgumentNullException(nameof(cacheWrapper));
            _contentTypeRepository = contentTypeRepository;
            _contentRepository = contentRepository;
            _requestConfigService = requestConfigService;
            _logger = logger;
            _systemDefinition = systemDefinition;
        }

        /// <summary>
        /// Returns the new configuration block's ContentGuid as a string, read back after saving.
        /// Folders are reused, but each call creates two new blocks even when the same pairing
        /// already exists.
        /// </summary>
        public async Task<string> SeedApiConfigBlockInstance(string requestConfigId, string requestMappingId, string requestMessageParentModelName)
        {
            // Get the Api Request config
            var requestConfig = await _requestConfigService.GetByIdAsync(requestConfigId);

            // Create the folder structure and block instances
            var rootFolder = GetOrCreateFolder(ApiConnectorCoreConstants.ApiConnectorFolderName, _systemDefinition.GlobalAssetsRoot);
            // The mapping-configuration folder and the mapping-models folder are siblings, both
            // placed directly under the requests folder.
            var requestFolder = GetOrCreateFolder(ApiConnectorCoreConstants.RequestsFolderName, rootFolder.ContentLink);
            var mappingConfigFolder = GetOrCreateFolder(ApiConnectorCoreConstants.MappingConfigFolderName, requestFolder.ContentLink);
            var mappingRequestModelFolder = GetOrCreateFolder(ApiConnectorCoreConstants.MappingModelsFolderName, requestFolder.ContentLink);

            // Get Content Type for the model
            var contentType = _contentTypeRepository.Load(requestMessageParentModelName);
            if (contentType == null)
            {
                _logger.LogError("ContentType not found for model name passed in.");
            }

            // Create the Mapping Request block
            var mappingRequestBlock = _contentRepository.GetDefault<IContent>(mappingRequestModelFolder.ContentLink, contentType.ID);
            mappingRequestBlock.Name = requestMessageParentModelName;
            // ForceNewCommonDraft stores the block as a draft, and AccessLevel.NoAccess requires
            // no access right from the current user; the returned reference is what the
            // configuration block links to.
            var requestMappingModelContentReference = _contentRepository.Save(mappingRequestBlock, SaveAction.ForceNewCommonDraft, AccessLevel.NoAccess);

            // Create Mapping Config block
            var mappingConfigBlock = _contentRepository.GetDefault<ApiRequestConfigurationBlock>(mappingConfigFolder.ContentLink);
            // The request is stored by its id as text, the model as a content reference and the
            // mapping id as passed in; the block is cast to IContent only to set its Name.
            mappingConfigBlock.ApiRequest = requestConfig.Id.ToString();
            mappingConfigBlock.RequestMappingModel = requestMappingModelContentReference;
            mappingConfigBlock.MappingConfiguration = requestMappingId;
            var mappingConfigContent = (IContent)mappingConfigBlock;
            mappingConfigContent.Name = requestConfig.Name;
            var mappingConfigBlockContentReference =  _contentRepository.Save(mappingConfigContent, SaveAction.ForceNewCommonDraft, AccessLevel.NoAccess);
            var blockGuid = _contentRepository.Get<IContent>(mappingConfigBlockContentReference).ContentGuid;
            return blockGuid.ToString();
        }

        /// <summary>
        /// Example: two &lt;Sku&gt;[Line.Sku]&lt;/Sku&gt; elements and properties for Line.Sku with
        /// values A then B give A in the first and B in the second; with only A supplied, the
        /// second Sku is removed, along with any parent it empties.
        /// </summary>
        public string MapRequest(string placeholderBody, IEnumerable<RequestProperty> properties)
        {
            // Load the XML document
            var xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(placeholderBody);

            // Counts how many properties each placeholder has used, so repeated elements with the
            // same placeholder take successive matches instead of the first one every time.
            var usedProperties = new Dictionary<string, int>();

            // Iterate over all nodes in the XML document
            foreach (XmlNode node in xmlDoc.DocumentElement.SelectNodes("//*"))
            {
                ProcessNode(node, properties, usedProperties);
            }
            // Remove nodes with empty content
            RemoveEmptyNodes(xmlDoc.DocumentElement);
            // Runs after empty-node removal, so the child counts compared between collection items
            // reflect elements already dropped for missing values.
            RemoveMismatchedCollectionItems(xmlDoc.DocumentElement);

            // Return the updated XML document as a string
            return xmlDoc.OuterXml;
        }

        /// <summary>
        /// Acts only on elements whose first child is text and whose whole InnerText is wrapped in
        /// brackets; any other element is left to the pruning passes.
        /// </summary>
        private void ProcessNode(XmlNode node, IEnumerable<RequestProperty> properties,
            Dictionary<string, int> usedProperties)
        {
            if (node.HasChildNodes && node.FirstChild.NodeType == XmlNodeType.Text)
            {
                var innerText = node.InnerText;

                if (innerText.StartsWith("[") && innerText.EndsWith("]"))
                {
                    // Trim strips every leading and trailing bracket, so [[Id]] and [Id] both give
                    // Id.
                    var placeholder = innerText.Trim('[', ']');

                    // Ensure the placeholder is tracked in the usedProperties dictionary
                    if (!usedProperties.ContainsKey(placeholder))
                    {
                        usedProperties[placeholder] = 0;
                    }

                    // Get the index to use properties the correct number of times
                    var propIndex = usedProperties[placeholder];

                    // Matches keep the order of the properties passed in, and that order decides
                    // which value the n-th occurrence receives.
                    var matchingProperties = properties.Where(p => p.Placeholder == placeholder).ToList();

                    if (propIndex < matchingProperties.Count)
                    {
                        var property = matchingProperties[propIndex];

                        // An empty value with the flag true writes empty text and keeps the
                        // element, while the flag false removes it; any other case, including a
                        // null flag, writes the value.
                        if (property.Value == "" && property.IsNilIncludedByDefault == true)
                        {
                            node.InnerText = property.Value;
                        }
                        else if (property.Value == "" && property.IsNilIncludedByDefault == false)
                        {
                            RemoveNode(node);
                        }
                        else
                        {
                            node.InnerText = property.Value;
                        }

                        // Advances only when a property was consumed.
                        usedProperties[placeholder]++;
                    }
                    else
                    {
                        // Remove the node because there's no property to populate
                        RemoveNode(node);
                    }
                }
            }
        }

        /// <summary>
        /// A child tag name that occurs more than once among all descendants is treated as a
        /// collection. Items after the first are removed when their child-node count differs from
        /// the first's: three Line children with 3, 3 and 2 child nodes lose the third. Child
        /// elements are then checked the same way.
        /// </summary>
        private static void RemoveMismatchedCollectionItems(XmlElement xmlElement)
        {
            if (xmlElement == null) return;

            var childrenElements = new List<XmlElement>();

            foreach (XmlNode childNode in xmlElement.ChildNodes)
            {
                if (childNode is XmlElement childElement)
                {
                    var tagName = childElement.Name;
                    var descendants = xmlElement.GetElementsByTagName(tagName);

                    if (descendants.Count > 1)
                    {
                        var firstItemChildCount = ((XmlElement)descendants[0]).ChildNodes.Count;

                        // Walks backwards because GetElementsByTagName returns a live list that
                        // shrinks on removal; index 0 is the reference item and is never removed.
                        for (var i = descendants.Count - 1; i >= 1; i--)
                        {
                            var descendant = (XmlElement)descendants[i];
                            if (descendant.ChildNodes.Count != firstItemChildCount)
                            {
                                descendant.ParentNode.RemoveChild(descendant);
                            }
                        }
                    }

                    childrenElements.Add(childElement);
                }
            }

            foreach (var element in childrenElements)
            {
                RemoveMismatchedCollectionItems(element);
            }
        }

        /// <summary>
        /// Rechecks the parent's subtree so that an ancestor left with no children is removed too.
        /// </summary>
        private void RemoveNode(XmlNode node)
        {
            var parent = node.ParentNode;

            if (parent != null)
            {
                // Remove the node from its parent
                parent.RemoveChild(node);

                // Check if the parent should also be deleted
                RemoveEmptyNodes(parent);
            }
        }
        /// <summary>
        /// Post-order pass that removes every element with no child nodes, including self-closing
        /// ones and ones holding only attributes, then climbs upward. If every element empties, the
        /// root element itself is removed and OuterXml is empty.
        /// </summary>
        private void RemoveEmptyNodes(XmlNode node)
        {
            if (node == null) return;

            // Process child nodes first
            foreach (var child in node.ChildNodes.Cast<XmlNode>().ToList())
            {
                // Iterates over a copied list because removing children from the live ChildNodes
                // collection during enumeration would skip siblings.
                RemoveEmptyNodes(child);
            }

            // Delete parent node if it was emptied
            if (!node.HasChildNodes && node.NodeType == XmlNodeType.Element)
            {
                var parent = node.ParentNode;
                if (parent != null)
                {
                    parent.RemoveChild(node);
                    RemoveEmptyNodes(parent); // Recurse to clean up unnecessary empty parents
                }
            }
        }

        /// <summary>
        /// Substitutes values without removing anything, so unmatched placeholders keep their
        /// bracketed text. The placeholder is cut to its last two dot segments and compared with
        /// parentNodeName plus the property name: [Order.Customer.Name] becomes Customer.Name and
        /// matches property Name when parentNodeName is Customer. A repeated placeholder always
        /// gets the first match.
        /// </summary>
        public string MapRequest(string placeholderBody, PropertyDataCollection properties, string parentNodeName)
        {
            var xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(placeholderBody);

            foreach (XmlNode node in xmlDoc.DocumentElement.SelectNodes("//*"))
            {
                if (node.HasChildNodes && node.FirstChild.NodeType == XmlNodeType.Text)
                {
                    var innerText = node.InnerText;

                    if (innerText.StartsWith("[") && innerText.EndsWith("]"))
                    {
                        var placeholder = innerText.Trim('[', ']');
                        // Split the placeholder into parts
                        var parts = placeholder.Split('.');

                        // Check if there are at least two parts
                        if (parts.Length >= 2)
                        {
                            // Keep only the last two parts
                            placeholder = string.Join(".", parts.Skip(parts.Length - 2));
                        }

                        // Find the matching property
                        var property = properties.FirstOrDefault(p => parentNodeName + "." + p.Name == placeholder);

                        if (property is not null)
                        {
                            node.InnerText = property.Value?.ToString();
                        }
                    }
                }
            }

            return xmlDoc.OuterXml;
        }

        /// <summary>
        /// Finds a direct child folder by exact, case-sensitive name and takes the first match;
        /// otherwise it names and saves a new folder under the given parent.
        /// </summary>
        private ContentFolder GetOrCreateFolder(string folderName, ContentReference folderContentReference)
        {
            var subFolder = _contentRepository.GetChildren<ContentFolder>(folderContentReference).FirstOrDefault(f => f.Name == folderName);
            if (subFolder == null)
            {
                subFolder = _contentRepository.GetDefault<ContentFolder>(folderContentReference);
                subFolder.Name = folderName;
                _contentRepository.Save(subFolder, SaveAction.ForceNewCommonDraft, AccessLevel.NoAccess);
            }
            return subFolder;
        }
    }
}
