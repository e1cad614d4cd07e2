/*
 * Maps a row of AC_Transform that belongs to one RequestConfigRequestSchemaMapping through a
 * required foreign key. It is not an IAuditableEntity, so saving it writes no audit rows.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obnonia.ApiConnector.Optimizely.Core.Entities
{
    [Table("AC_Transform", Schema = "almetor")]
    public class Transform
    {
        [Key]
        public Guid Id { get; set; }

        public string TransformId { get; set; }
        
        public string Type { get; set; }
        
        public string Name { get; set; }
        
        public string OldValue { get; set; }

        public Guid RequestConfigRequestSchemaMappingId { get; set; }
        
        [ForeignKey("RequestConfigRequestSchemaMappingId")]
        public RequestConfigRequestSchemaMapping RequestConfigRequestSchemaMapping { get; set; }
    }
}
