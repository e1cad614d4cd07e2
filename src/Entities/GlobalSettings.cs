/*
 * Holds the request-logging switch plus who changed it and when, stored in table AC_GlobalSettings
 * and audited through IAuditableEntity.
 */
using Obnonia.ApiConnector.Optimizely.Core.Features.Audit;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obnonia.ApiConnector.Optimizely.Core.Entities;

[Table("AC_GlobalSettings", Schema = "almetor")]
public class GlobalSettings : IAuditableEntity
{
    [Key]
    public Guid Id { get; set; }
    public bool IsRequestLoggingEnabled { get; set; }
    public DateTime Modified { get; set; }

    /// <summary>
    /// Limited to 250 non-Unicode characters.
    /// </summary>
    [Column(TypeName = "varchar")]
    [StringLength(250)]
	public string ModifiedBy { get; set; }
}
