/*
 * Records one outgoing API call as an entity in table AC_ApiRequestLog: request and response
 * bodies as bytes, the user, creation time, a trace id and the related request setup.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obnonia.ApiConnector.Optimizely.Core.Entities
{
    [Table("AC_ApiRequestLog", Schema = "almetor")]
    public class ApiRequestLog
    {
        [Key]
        public Guid Id { get; set; }
        public int Source { get; set; }
        public int Protocol { get; set; }

        /// <summary>
        /// The request body column holds at most 8000 bytes, while the response body uses
        /// varbinary(max); both start as empty arrays on new instances.
        /// </summary>
        [Column(TypeName = "varbinary")]
        [MaxLength(8000)]
        public byte[] RequestBody { get; set; } = Array.Empty<byte>();
        [Column(TypeName = "varbinary(max)")]
        public byte[] ResponseBody { get; set; } = Array.Empty<byte>();

        [Column(TypeName = "varchar")]
        [StringLength(250)]
        public string User { get; set; } = string.Empty;
        public DateTime Created { get; set; }

        [Column(TypeName = "varchar")]
        [StringLength(250)]
        public string TraceId { get; set; } = string.Empty;
        /// <summary>
        /// A plain id with no navigation property or foreign key attribute declared here.
        /// </summary>
        public Guid RequestConfigId { get; set; }
    }
}
