/*
 * Helpers for namespace-aware XPath over XmlDocument trees. One method walks the tree and
 * registers every namespace declaration it finds into an XmlNamespaceManager. Another rebuilds an
 * indexed absolute path for an element or attribute by climbing to the document. A third composes
 * a descendant path that matches each step by local name and namespace URI. The methods share no
 * state, and FindXPath calls FindElementIndex for each element step.
 */
using System.Text;
using System.Xml;

namespace Obnonia.ApiConnector.Optimizely.Core.Utilities
{
    internal static class XmlUtilities
    {
        /// <summary>
        /// When using XXmlNamespaceManager to evaluate XPath expressions, there is a known
        /// difficulty in that we can't do SelectNodes(<default namespace>:nodename) nor any
        /// equivilent,
        /// As a workaround...
        /// This TraverseXmlNode method iterates over ever xml node in the document checking
        /// to see if it has any namespace attributes, if it does, it will load those on to
        /// the XmlNamespaceManager instance.
        /// When done, the XmlNamespaceManager instance will now have all the nodes loaded on to it.
        /// We can now use an xpath query over the whole document, similar to
        /// //*[name='xxxx' and namespace-uri='xxxx']
        /// </summary>
        /// <param name="node"></param>
        /// <param name="manager"></param>
        internal static void TraverseXmlNode(XmlNode node, XmlNamespaceManager manager)
        {
            // The node passed in must have a non-null Attributes collection, as elements do;
            // declarations are registered in document order, parents before children.
            foreach (XmlAttribute attribute in node.Attributes)
            {
                // Default namespace, eg: xmlns="urn:mynamespace"
                if (attribute.Name.Equals("xmlns"))
                {
                    manager.AddNamespace(string.Empty, attribute.Value);
                }
                // Prefixed namespace, eg: xmlns:shipinfo="urn:mynamespace"
                else if (attribute.Prefix.Equals("xmlns"))
                {
                    manager.AddNamespace(attribute.LocalName, attribute.Value);
                }
            }

            foreach (XmlNode x in node.ChildNodes)
            {
                // Text, comment and other non-element children have no attribute collection and
                // are skipped, so the recursion only descends through elements.
                if (x.Attributes is null)
                {
                    continue;
                }

                TraverseXmlNode(x, manager);
            }
        }

        /// <summary>
        /// Used to find a node xpath using backtracking
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentException"></exception>
        internal static string FindXPath(XmlNode node)
        {
            StringBuilder builder = new StringBuilder();
            // Builds the path from the leaf upward, inserting each step at the front; for the id
            // attribute of the second item element under root the result is /root[1]/item[2]/@id.
            while (node != null)
            {
                switch (node.NodeType)
                {
                    case XmlNodeType.Attribute:
                        builder.Insert(0, "/@" + node.Name);
                        node = ((XmlAttribute)node).OwnerElement;
                        break;
                    case XmlNodeType.Element:
                        int index = FindElementIndex((XmlElement)node);
                        builder.Insert(0, "/" + node.Name + "[" + index.ToString() + "]");
                        node = node.ParentNode;
                        break;
                    case XmlNodeType.Document:
                        return builder.ToString();
                    default:
                        throw new ArgumentException("Only elements and attributes are supported");
                }
            }
            // Reached only when a parent chain ends in null before any document node, as for a
            // detached element.
            throw new ArgumentException("Node was not in a document");
        }

        internal static int FindElementIndex(XmlElement element)
        {
            XmlNode? parentNode = element.ParentNode;
            // The document element has no siblings to compare against, so its step index is always
            // 1.
            if (parentNode is XmlDocument)
            {
                return 1;
            }
            XmlElement parent = (XmlElement)parentNode;
            int index = 1;
            foreach (XmlNode candidate in parent.ChildNodes)
            {
                // Counts preceding element siblings with the same qualified name, so the index is
                // 1-based and prefixes take part in the match.
                if (candidate is XmlElement && candidate.Name == element.Name)
                {
                    if (candidate == element)
                    {
                        return index;
                    }
                    index++;
                }
            }
            throw new ArgumentException("Couldn't find element within parent");
        }

        internal static string BuildXPathExpression(
            string nodePath,
            string namespacePath,
            string nodePathDelimiter,
            string nameSpacePathDelimiter)
        {
            string[] nodes = nodePath.Split(nodePathDelimiter);
            string[] namespaces = namespacePath.Split(nameSpacePathDelimiter);
            // Nodes and namespaces are paired by position; an empty namespace segment matches
            // elements in no namespace.
            if (nodes.Length != namespaces.Length)
            {
                throw new ArgumentException("Path and namespace path must have the same number of nodes.");
            }

            var builder = new StringBuilder("//");
            for (int i = 0; i < nodes.Length; i++)
            {
                string node = nodes[i];
                string ns = namespaces[i];
                builder.Append($"*[local-name()='{node}' and namespace-uri()='{ns}']");
                if (i < nodes.Length - 1)
                {
                    builder.Append('/');
                }
            }
            return builder.ToString();
        }
    }
}
