/*
 * Request model for one header: a required Key plus optional Type and Value, compared with stored
 * headers by HeadersUtilityService.HeadersDiffer.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Data
{
    using System.ComponentModel.DataAnnotations;

    public class HeadersRequestModel
    {
        public Guid Id { get; set; }
        
        public bool IsNew {get; set; }

        [Required]
        public string? Key { get; set; }

        public string? Type { get; set; }

        public string? Value { get; set; }
    }
}
