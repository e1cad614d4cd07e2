/*
 * Stores one configured outside API as an Entity Framework entity in table AC_ApiConfig of schema
 * almetor, with its address, imported schema bytes, authentication and transport options, and
 * links to its request setups, schemas, headers and endpoints. Because it implements
 * IAuditableEntity, Modified and ModifiedBy record the last change.
 */
using Obnonia.ApiConnector.Optimizely.Core.Features.Audit;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Obnonia.ApiConnector.Optimizely.Core.Entities.REST;

namespace Obnonia.ApiConnector.Optimizely.Core.Entities
{
    [Table("AC_ApiConfig", Schema = "almetor")]
    public class ApiConfig : IAuditableEntity
    {
        [Key]
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Url { get; set; }
        public DateTime ImportDateTime { get; set; }
        public byte[] SchemaData { get; set; }
        public bool IsDeleted { get; set; }
        public DateTime Modified { get; set; }
        public string ModifiedBy { get; set; }
        public string Type { get; set; }
        public string AuthenticationMethod { get; set; }
        public string UserAgent { get; set; }
        public string JsonSettings { get; set; }
        public int? RateLimitRequestsPerMinute { get; set; }

        // JSON API specific settings (defaults suitable for most modern JSON APIs)
        public string DefaultContentType { get; set; } = "application/json";
        /// <summary>
        /// These defaults apply to instances created in code; the nullable flags can still hold
        /// null, which is distinct from the default.
        /// </summary>
        public string DefaultAcceptType { get; set; } = "application/json";
        public int? TimeoutSeconds { get; set; } = 30;
        public bool? FollowRedirects { get; set; } = true;
        public bool? IgnoreSSLErrors { get; set; } = false;
        public bool? IsEnabled { get; set; } = true;

        // Navigation properties
        public ICollection<RequestConfig> RequestConfigs { get; set; }
        public ICollection<RequestSchema> RequestSchemas { get; set; }
        /// <summary>
        /// Headers starts as an empty list, while the other collections stay null until assigned or
        /// loaded.
        /// </summary>
        public ICollection<Header> Headers { get; set; } = new List<Header>();
        public ICollection<RestEndpoint> RestEndpoints { get; set; }
    }
}
