/*
 * Maps a request schema row in AC_RequestSchema, owned by one ApiConfig and optionally attached
 * one-to-one to a RestEndpoint. As an IAuditableEntity, every add, edit or delete of it gets audit
 * rows stamped with its Modified and ModifiedBy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Obnonia.ApiConnector.Optimizely.Core.Entities.REST;
using Obnonia.ApiConnector.Optimizely.Core.Features.Audit;

namespace Obnonia.ApiConnector.Optimizely.Core.Entities
{
    [Table("AC_RequestSchema", Schema = "almetor")]
    public class RequestSchema : IAuditableEntity
    {
        [Key]
        public Guid Id { get; set; }
        
        public string Action { get; set; }
        
        public string Source { get; set; }
        
        /// <summary>
        /// Holds raw bytes; ToUtf8String reads them back as text, giving null when the array is
        /// empty.
        /// </summary>
        public byte[] Body { get; set; } 

        public DateTime Modified { get; set; }
        
        public string ModifiedBy { get; set; }

        public Guid ApiConfigId { get; set; }
        
        [ForeignKey("ApiConfigId")]
        public ApiConfig ApiConfig { get; set; }

        public Guid? RestEndpointId { get; set; }

        [ForeignKey("RestEndpointId")]
        public RestEndpoint RestEndpoint { get; set; }

        public ICollection<RequestConfigRequestSchemaMapping> RequestConfigRequestSchemaMappings { get; set; }
    }
}
