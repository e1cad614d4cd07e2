/*
 * Stores one header as key, value and type, audited through IAuditableEntity.
 */
using Obnonia.ApiConnector.Optimizely.Core.Features.Audit;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obnonia.ApiConnector.Optimizely.Core.Entities
{
    [Table("AC_Header", Schema = "almetor")]
    public class Header : IAuditableEntity
    {
        [Key]
        public Guid Id { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
        public string Type { get; set; }

        public DateTime Modified { get; set; }
        public string ModifiedBy { get; set; }

        /// <summary>
        /// Both owner keys are nullable, so a header can belong to an API setting, a request setup,
        /// both or neither.
        /// </summary>
        public Guid? ApiConfigId { get; set; }
        [ForeignKey(nameof(ApiConfigId))]
        public ApiConfig ApiConfig { get; set; }
        public Guid? RequestConfigId { get; set; }
        [ForeignKey(nameof(RequestConfigId))]
        public RequestConfig RequestConfig { get; set; }
    }
}
