/*
 * Stores one changed field of an audit entry with its old and new values, linked to its
 * AuditHeader through AuditHeaderId.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obnonia.ApiConnector.Optimizely.Core.Entities;

[Table("AC_AuditProperty", Schema = "almetor")]
public class AuditProperty
{
	/// <summary>
	/// The key is marked to be generated on insert.
	/// </summary>
	[Key]
	[DatabaseGenerated(DatabaseGeneratedOption.Identity)]
	public Guid Id { get; set; }
	public string Field { get; set; }
	public string OldValue { get; set; }
	public string NewValue { get; set; }
	public Guid AuditHeaderId { get; set; }

	[ForeignKey(nameof(AuditHeaderId))]
	public AuditHeader Header { get; set; }
}
