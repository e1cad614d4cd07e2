/*
 * Links a request setup to a request schema and carries what belongs to that pairing: sample
 * success and failure response bodies, placeholder and test value data as bytes, and its
 * properties and transforms. The two endpoint fields are marked NotMapped, so they exist only in
 * memory and are never saved or loaded.
 */
using Obnonia.ApiConnector.Optimizely.Core.Features.Audit;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obnonia.ApiConnector.Optimizely.Core.Entities
{
    [Table("AC_RequestConfigRequestSchemaMapping", Schema = "almetor")]
    public class RequestConfigRequestSchemaMapping : IAuditableEntity
    {
        [Key]
        public Guid Id { get; set; }
        public byte[] SuccessResponseBody { get; set; }
        public byte[] FailureResponseBody { get; set; }

        /// <summary>
        /// These two start as empty arrays on new instances; the response body fields have no such
        /// default and start null.
        /// </summary>
        public byte[] BodyPlaceholders { get; set; } = Array.Empty<byte>();
        public byte[] BodyTestValues { get; set; } = Array.Empty<byte>();
        public DateTime Modified { get; set; }
        public string ModifiedBy { get; set; }
        public Guid RequestSchemaId { get; set; }
        [ForeignKey(nameof(RequestSchemaId))]
        public RequestSchema RequestSchema { get; set; }

        public Guid RequestConfigId { get; set; }
        [ForeignKey(nameof(RequestConfigId))]
        public RequestConfig RequestConfig { get; set; }
        /// <summary>
        /// Nullable, so a mapping need not refer to any content item.
        /// </summary>
        public Guid? ApiRequestConfigurationBlockContentReference { get; set; }

        /// <summary>
        /// Both collections start empty, so items can be added without a null check.
        /// </summary>
        public ICollection<Property> Properties { get; set; } = new List<Property>();
        public ICollection<Transform> Transforms { get; set; } = new List<Transform>();

        // Additional properties for enhanced configuration
        [NotMapped]
        public string? RestEndpointPath { get; set; }
        [NotMapped]
        public string? RestEndpointMethod { get; set; }
    }
}
