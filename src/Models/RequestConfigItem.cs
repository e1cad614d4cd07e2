/*
 * Row shape that the selection query projects from stored request configs and caches under an
 * Id-based key.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Models
{
    public class RequestConfigItem
    {
        public Guid Id { get; set; }
        public string? Name { get; set; }
        public string? HttpVerb { get; set; }
        public string? ApiConfigName { get; set; }
    }
}
