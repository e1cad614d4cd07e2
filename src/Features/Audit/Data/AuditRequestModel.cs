/*
 * Carries the filters and paging values for an audit search, plus a separate model that holds only
 * an API type to exclude when listing audit users.
 */
namespace Obnonia.ApiConnector.Optimizely.Features.Audit.Data
{
    public sealed class AuditRequestModel
    {
        public DateTime? DateFrom { get; set; }

        public DateTime? DateTo { get; set; }

        public string? ActionedBy { get; set; }

        public string? RecordType { get; set; }

        public string? OperationType { get; set; }

        public int From { get; set; }

        public int Take { get; set; }

        public string? ExcludedApiType { get; set; }
    }

    public sealed class AuditUserRequestModel
    {
        public string? ExcludedApiType { get; set; }
    }
}
