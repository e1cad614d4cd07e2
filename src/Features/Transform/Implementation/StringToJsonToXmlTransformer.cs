/*
 * Turns a JSON object found in the response body into XML elements and writes them back into the
 * body. ValidateType only stores a non-empty body; Execute then resolves the JSON text, either
 * from the text of an XML element named by nodePath or by a JSON path into a JSON body, and maps
 * each top-level property to one element. Those elements replace the contents of the first XML
 * element with that tag name, or of the root with All Nodes, or are wrapped in a root element when
 * TryParseXml fails on the body.
 * Any failure surfaces as one InvalidCastException asking the user to check the transform order.
 */
using System.Xml;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using Obnonia.ApiConnector.Optimizely.Shared.Extensions;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.Transform.Implementation;

[Transform("22485e34-8e21-45e3-aa97-008ce034f3cb","String to JSON to XML Transform", fromType: typeof(string))]
public class StringToJsonToXmlTransformer : ITransform
{
    private const string AllNodes = "All Nodes";

    private string _transformBody;
  

    public string Execute(string nodePath)
    {
        try
        {
            var selectedNode = ResolveSelectedNode(nodePath);

            if (selectedNode == null)
            {
                throw new InvalidOperationException($"The selected node: {nodePath} is not valid for transform the String to Json to Xml transformer");
            }

            // Example: {"name":"Ann","age":3} becomes <name>Ann</name><age>3</age>; string values
            // are unwrapped and other values keep their JSON text. A property name that is not a
            // valid XML name makes XElement throw.
            var xmlElementsToInsert = JObject.Parse(selectedNode).Properties().Select(prop => new XElement(prop.Name, prop.Value.Type == JTokenType.String ? (string)prop.Value : prop.Value.ToString())).Select(elem => elem.ToString(SaveOptions.DisableFormatting));

            var xmlElementsToInsertString = string.Concat(xmlElementsToInsert);

            var returnString = InsertElementsIntoXmlNode(_transformBody, nodePath, xmlElementsToInsertString);

            return returnString;
        }

        catch(Exception)
        {
            // This also replaces the InvalidOperationException raised above, so callers only see
            // the generic message.
            throw new InvalidCastException($"The \"String To Json To Xml Transform\" has failed. Please ensure you have arranged the transfomrs in the correct order.");
        }
    }

    private string ResolveSelectedNode(string nodePath)
    {
        if(_transformBody.TryParseXml(out var xdoc))
        { 
            if (nodePath.Equals(AllNodes))
            {
                // Root.Value concatenates the text of all descendants, which together must form
                // one JSON object.
                return xdoc.Root.Value; // return raw JSON string
            }
            // SingleOrDefault throws when several elements share the local name, which Execute
            // turns into its generic error.
            var xElement = xdoc.Descendants().SingleOrDefault(x => x.Name.LocalName.Equals(nodePath));
            return xElement?.Value?.ToString(); 
        }
        
        else if (_transformBody.TryParseJson(out var jToken))
        {
            if (nodePath.Equals(AllNodes))
            {
                return jToken.ToString(); // return raw JSON string
            }
            return jToken.SelectToken(nodePath)?.ToString(); // return raw JSON string
        }
        return null;
    } 
    public string InsertElementsIntoXmlNode(string parseString, string nodePath, string xmlElementsToInsert)
    {
        if (!parseString.TryParseXml(out var xDoc))
        {
            // A body that TryParseXml rejects, such as a JSON body, yields a new root element
            // holding the generated elements.
            var xmlElements = XElement.Parse($"<root>{xmlElementsToInsert}</root>"); // Get the root node of the new xml elements to insert 
            return new XDocument(xmlElements).Root.ToString();                       // construct a new document to return to the user encapsulating the contents (including the <root> XElement)
        }
        
        var responseDoc = new XmlDocument();
        responseDoc.LoadXml(parseString); // Initialize XML document and load the response string
        // Find the node which we want to insert our XML (xmlElementsToInsert) into
        // With the All Nodes value the elements go into the root, whose text they came from.
        var nodeList = responseDoc.GetElementsByTagName(nodePath.Equals(AllNodes) ? responseDoc.DocumentElement.Name : nodePath);
        if (nodeList == null)
        {
            throw new Exception($"The node '{nodePath}' was not found in the provided XML.");
        }
        var targetNode = nodeList[0];

        // Return the document unchanged when the target node is not present
        if (targetNode == null)
        {
            return responseDoc.OuterXml;
        }

        // RemoveAll clears the target's attributes as well as its children.
        targetNode.RemoveAll();

  

        // Initialize XML document
        var insertDoc = new XmlDocument();
        // insert the xml into a node to target 
        var fragment = $"<root xmlns='{targetNode.NamespaceURI}'>{xmlElementsToInsert}</root>";
        
        insertDoc.LoadXml(fragment);
        // Import child nodes of the imported document using the XmlDocument.ImportNode(Node,Boolean) method to produce a deep copy of all subnodes.
        foreach (XmlNode node in  insertDoc.DocumentElement.ChildNodes)
        {
            // ImportNode copies each node into responseDoc, since nodes from insertDoc cannot be
            // appended to another document directly.
            var newNode = responseDoc.ImportNode(node, true);
            targetNode.AppendChild(newNode);
        }

        return responseDoc.OuterXml;

    }
    public bool ValidateType(string body)
    {
        if (!string.IsNullOrEmpty(body))
        {
            _transformBody = body;
                return true;
        }

        return false;
    }
}
