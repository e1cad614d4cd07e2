/*
 * Stores one field of a request under a schema mapping: its name, placeholder, test value, type
 * name and flags for nullability, collections, inclusion and editing. The builder service's
 * RequestProperty uses the same names for Placeholder, TestValue, Type, IsNullable, IsCollection,
 * IsIncluded and OrderId.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obnonia.ApiConnector.Optimizely.Core.Entities
{
    [Table("AC_Property", Schema = "almetor")]
	public class Property
	{
		[Key]
		public Guid Id { get; set; }
		[MaxLength(100)]
		public string Name { get; set; }
		public string Placeholder { get; set; }
		[MaxLength(100)]
		public string TestValue { get; set; }
		[MaxLength(100)]
		public string Type { get; set; }
		public bool IsNullable { get; set; }
		public bool IsCollection { get; set; }
		public bool IsIncluded { get; set; }
		public bool IsCollectionItem { get; set; }
		public bool IsEditable { get; set; }
        [MaxLength(100)]
        public string XmlNamespace { get; set; }
        [MaxLength(100)]
        public string ParameterLocation { get; set; } // e.g., "path", "query", "header", "body"

        /// <summary>
        /// Non-nullable, so every property belongs to exactly one mapping.
        /// </summary>
        public Guid RequestConfigRequestSchemaMappingId { get; set; }
        [ForeignKey(nameof(RequestConfigRequestSchemaMappingId))]
        public RequestConfigRequestSchemaMapping RequestConfigRequestSchemaMapping { get; set; }

        // For structured request ordering
        public int? OrderId { get; set; }
    }
}
