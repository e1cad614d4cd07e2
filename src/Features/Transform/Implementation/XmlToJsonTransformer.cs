/*
 * Parses an XML body in ValidateType and keeps it in a field, then Execute turns that stored
 * document into indented JSON. Before converting, Execute strips namespaces from the stored
 * document itself. ValidateType must succeed before Execute, since Execute reads only the field
 * that ValidateType sets.
 */
using System.Xml;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.Transform.Implementation
{
    [Transform("82ca4cc8-01d2-498d-8cf6-f221ff94554a", "XML to JSON Transform", typeof(XDocument))]
    public class XmlToJsonTransformer : ITransform
    {
        private XDocument _xml;
        private const string AllNodes = "All Nodes";

        public string Execute(string nodePath)
        {
            RemoveAllNamespaces(_xml);
            // A null path or the "All Nodes" value converts the whole document. Any other value
            // selects the one element whose local name matches, and SingleOrDefault throws if
            // several elements match.
            return nodePath == null || nodePath.Equals(AllNodes)
                ? JsonConvert.SerializeXNode(_xml, Newtonsoft.Json.Formatting.Indented)
                : JsonConvert.SerializeXNode(_xml.Descendants().SingleOrDefault(x => x.Name.LocalName.Equals(nodePath)), Newtonsoft.Json.Formatting.Indented);
        }

        private static void RemoveAllNamespaces(XDocument document)
        {
            document.Descendants().Attributes()
                .Where(x => x.IsNamespaceDeclaration).Remove();
            // Only element names are reduced to local names; attributes keep their own names.
            document.Descendants().ToList()
                .ForEach(x => x.Name = x.Name.LocalName);
        }

        public bool ValidateType(string body)
        {
            try
            {
                // A parse failure returns false and leaves the previously stored document in
                // place.
                _xml = XDocument.Parse(body);
                return _xml != null;
            }
            catch (XmlException)
            {
                return false;
            }
        }
    }
}
