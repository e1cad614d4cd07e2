/*
 * Carries one API call's log data to the repository. By default Source and ApiProtocol are 1, the
 * text fields are empty and RequestConfigId is Guid.Empty.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.RequestLogging.Data
{
    public class ApiRequestLogRequestModel
    {
        public byte[]? RequestBody { get; set; }
        public byte[]? ResponseBody { get; set; }
        public string User { get; set; } = string.Empty;
        public int Source { get; set; } = 1;
        public int ApiProtocol { get; set; } = 1;
        public string TraceId { get; set; } = string.Empty;
        public Guid RequestConfigId { get; set; } = Guid.Empty;
    }
}
