/*
 * Stores one named request under an API setting: its HTTP verb, action, description, optional body
 * template, cache and encoding options, headers and links to request schemas. It is audited
 * through IAuditableEntity.
 */
using Obnonia.ApiConnector.Optimizely.Core.Features.Audit;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obnonia.ApiConnector.Optimizely.Core.Entities
{
    [Table("AC_RequestConfig", Schema = "almetor")]
    public class RequestConfig : IAuditableEntity
    {
        [Key]
        public Guid Id { get; set; }

        [MaxLength(255)]
        public string Name { get; set; }
        
        [MaxLength(255)]
        public string HttpVerb { get; set; }

        [MaxLength(500)]
        public string Description { get; set; }

        public DateTime Modified { get; set; }

        [MaxLength(255)]
        public string ModifiedBy { get; set; }
        public bool IsDeleted { get; set; }
        
        [MaxLength(255)]
        public string Action { get; set; }

        /// <summary>
        /// Non-nullable, so unlike a Header a request setup cannot exist without an API setting.
        /// </summary>
        public Guid ApiConfigId { get; set; }
        [ForeignKey(nameof(ApiConfigId))]
        public ApiConfig ApiConfig { get; set; }
        public ICollection<RequestConfigRequestSchemaMapping> Mappings { get; set; }
        /// <summary>
        /// Headers starts as an empty list, while Mappings stays null until assigned or loaded.
        /// </summary>
        public ICollection<Header> Headers { get; set; } = new List<Header>();

        // Additional properties for enhanced configuration
        public string? RequestTemplate { get; set; }
        public int? CacheTimeoutMinutes { get; set; }
        
		[MaxLength(255)]
        public string? ContentEncoding { get; set; }
        /// <summary>
        /// Defaults to false on new instances; null can still be stored.
        /// </summary>
        public bool? RequiresAuthentication { get; set; } = false;
    }
}
