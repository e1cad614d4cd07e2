/*
 * String constants for XML schema type names with their xs: prefix, plus the unprefixed facet name
 * enumeration.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Common
{
    public static class XmlSchemaDataType
    {
        public const string INTEGER = "xs:int";
        public const string BOOLEAN = "xs:boolean";
        public const string STRING = "xs:string";
        public const string DECIMAL = "xs:decimal";
        public const string DOUBLE = "xs:double";
        public const string DATETIME = "xs:dateTime";
        public const string ENUM = "enumeration";
    }
}
