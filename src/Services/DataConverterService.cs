/*
 * Wraps an XML-to-JSON transformer: the input string is passed to the transformer's ValidateType,
 * and when it is accepted the transformer's Execute runs with the AllNodes constant as its
 * argument.
 */
using Obnonia.ApiConnector.Optimizely.Core.Features.Transform.Implementation;

namespace Obnonia.ApiConnector.Optimizely.Core.Services
{
    public class DataConverterService
    {
        public XmlToJsonTransformer _xmlToJsonTransformer;
        public const string AllNodes = "All Nodes";

        public DataConverterService(XmlToJsonTransformer xmlToJsonTransformer)
        {
            _xmlToJsonTransformer = xmlToJsonTransformer;
        }

        public string ConvertXmlToJson(string data)
        {
            if (!_xmlToJsonTransformer.ValidateType(data))
            {
                // Rejected input surfaces as an InvalidCastException, and no conversion is
                // attempted.
                throw new InvalidCastException("Unexpected format");
            }

            // Always converting all nodes
            return _xmlToJsonTransformer.Execute(AllNodes);
        }
    }
}
