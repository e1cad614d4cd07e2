/*
 * Shared fixed values: the log prefix the data context puts on error messages, log retention in
 * days, an XML schema namespace, content group and folder names, cache keys, and the audit titles.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Common
{
    public static class ApiConnectorCoreConstants
    {
        public static string LogPrefix => "[Obnonia.ApiConnector.Optimizely.Core]";

        public static int LogRetentionDays => 30;

        public static string XmlSchemaDefinintionNamespace => "http://www.w3.org/2001/XMLSchema";

        public static string ApiConnectorContentTypeGroup => "ApiConnectorModel";

        #region Audit Titles
        
        /// <summary>
        /// GetRecordType writes these into AuditHeader.RecordType, so renaming one leaves older
        /// audit rows under the previous title.
        /// </summary>
        public static string ApiConfigAuditTitle => "Api Connection Settings";
        public static string RequestConfigAuditTitle => "Request Configuration Settings";
        public static string RequestSchemaAuditTitle => "Request Schema Settings";
        public static string RequestHeaderAuditTitle => "Request Headers";
        public static string RequestMappingAuditTitle => "Request Mappings";
        
        #endregion

        #region Content Folder Names

        public static string ApiConnectorFolderName => "ApiConnector";
        
        public static string RequestsFolderName => "Requests";
        
        public static string MappingConfigFolderName => "Configurations";

        public static string MappingModelsFolderName => "Models";

        #endregion
        
        #region Cache Keys

        /// <summary>
        /// Unlike the properties above these are const, so callers compile the values in and must
        /// be rebuilt if one changes.
        /// </summary>
        public static class CacheKeys
        {
            public const string ApiConnectorRequests = "RAC_ApiConnectorRequests";
            public const string GlobalSettings = "GlobalSettingsCache";
            public const string Transformers = "TransformersCache";
            public const string License = "LicenseStatusCache";
        }
        
        #endregion
    }
}
