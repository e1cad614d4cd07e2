/*
 * Stores one audit entry: which record type was changed, how (the entity state name), when and by
 * whom. Its changed fields are the AuditProperty rows that link to it through AuditHeaderId.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obnonia.ApiConnector.Optimizely.Core.Entities;

[Table("AC_AuditHeader", Schema = "almetor")]
public class AuditHeader
{
	[Key]
	[DatabaseGenerated(DatabaseGeneratedOption.Identity)]
	public Guid Id { get; set; }
	public string RecordType { get; set; }
	public string OperationType { get; set; }
	public DateTime Actioned { get; set; }
	public string ActionedBy { get; set; }
	public string Identifier { get; set; }

	public ICollection<AuditProperty> Properties { get; set; } = new List<AuditProperty>();
}
