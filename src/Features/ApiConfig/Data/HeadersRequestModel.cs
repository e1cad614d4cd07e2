/*
 * Describes one header; both parent ids are strings rather than Guids, and Id may be null. Key is
 * required; HeadersUtilityService.HeadersDiffer compares Key, Type and Value with stored headers.
 */
using System.ComponentModel.DataAnnotations;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Data;

public partial class HeadersRequestModel
{
    public Guid? Id { get; set; }
    public bool IsNew { get; set; }
    [Required]
    public string? Key { get; set; }
    public string? Value { get; set; }
    public string? Type { get; set; }
    public string? ApiConfigId { get; set; }
    public string? RequestConfigId { get; set; }
}
