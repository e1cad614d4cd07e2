/*
 * One audit entry as read back from an AuditHeader, with its changed fields.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.Audit.Models
{
    public class AuditEntryModel
    {
        public Guid Id { get; set; }
        public string RecordType { get; set; }
        public string OperationType { get; set; }
        public DateTime Actioned { get; set; }
        public string ActionedBy { get; set; }
        public string Identifier { get; set; }
        /// <summary>
        /// Defaults to an empty sequence, so an entry built without properties can be enumerated
        /// without a null check.
        /// </summary>
        public IEnumerable<AuditPropertyModel> Properties { get; set; } = Enumerable.Empty<AuditPropertyModel>();
    }

    /// <summary>
    /// Values are carried as text, whatever the type of the field that changed.
    /// </summary>
    public class AuditPropertyModel
    {
        public string Field { get; set; }
        public string OldValue { get; set; }
        public string NewValue { get; set; }
    }
}
