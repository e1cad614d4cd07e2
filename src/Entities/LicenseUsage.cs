/*
 * Stores a request count with a checksum of up to 100 non-Unicode characters in table
 * AC_LicenseUsage.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obnonia.ApiConnector.Optimizely.Core.Entities
{
    [Table("AC_LicenseUsage", Schema = "almetor")]
    public class LicenseUsage
    {
        [Key]
        public Guid Id { get; set; }
		public int RequestCount { get; set; }

        [Column(TypeName = "varchar")]
        [StringLength(100)]
        public string Checksum { get; set; }
	}
}
