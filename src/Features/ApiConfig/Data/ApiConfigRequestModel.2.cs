/*
 * Request model for saving an API config together with its nested request configurations. Data
 * annotations make Name required and limit it to 100 characters. ApiProtocol is free text here
 * rather than the ApiProtocol enum.
 */
using Obnonia.ApiConnector.Optimizely.Core.Common.Enums;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Data
{
    using System.ComponentModel.DataAnnotations;

    public class ApiConfigRequestModel
    {
        public string ApiProtocol { get; set; } = default!;

        public string? ApiType { get; set; }

        public Guid Id { get; set; }

        public bool IsNew { get; set; }

        [Required]
        [StringLength(100)]
        public string Name { get; set; } = default!;

        public int RetryCount { get; set; }

        public IEnumerable<RequestConfigRequestModel>? RequestConfig { get; set; }
        
        public Guid? RestEndpointId { get; set; }

        public string? Urn { get; set; }
    }
}
