/*
 * Maps an endpoint in AC_RestEndpoint: a path of up to 300 characters and an HTTP method under one
 * ApiConfig, with an optional RequestSchema that holds the link in its RestEndpointId. It is
 * auditable, but the data context gives its audit headers an empty record type.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Obnonia.ApiConnector.Optimizely.Core.Features.Audit;

namespace Obnonia.ApiConnector.Optimizely.Core.Entities.REST
{
    [Table("AC_RestEndpoint", Schema = "almetor")]
    public class RestEndpoint : IAuditableEntity
    {
        [Key]
        public Guid Id { get; set; }

        [Required]
        public Guid ApiConfigId { get; set; }

        [Required]
        [MaxLength(300)]
        public string Path { get; set; } = string.Empty;

        [Required]
        [MaxLength(20)]
        public string Method { get; set; } = string.Empty;

        [MaxLength(100)]
        public string OperationId { get; set; } = string.Empty;

        public bool RequiresAuth { get; set; } = false;

        public RequestSchema? RequestSchema { get; set; }

        public bool IsDeleted { get; set; } = false;

        /// <summary>
        /// Defaults to the construction time, and audit headers use it as Actioned unless the
        /// caller updates it.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.UtcNow;

        [MaxLength(100)]
        public string ModifiedBy { get; set; } = string.Empty;

        [ForeignKey("ApiConfigId")]
        public ApiConfig ApiConfig { get; set; }
    }
}
