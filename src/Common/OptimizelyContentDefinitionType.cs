/*
 * String constants naming content definition types for properties, one per supported kind, from
 * Boolean through DropDownList.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Common
{
    public static class OptimizelyContentDefinitionType
    {
        public const string BOOLEAN = "Boolean";
        public const string STRING = "String";
        public const string DATE = "Date";
        public const string NUMBER = "Number";
        public const string FLOAT_NUMBER = "FloatNumber";
        public const string CONTENT_REFERENCE = "ContentReference";
        public const string DROP_DOWN_LIST = "DropDownList";
    }
}
