/*
 * Header row as returned to callers: its id, optional config and request config ids, key, value
 * and type.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.Headers.Data.REST;

public class HeaderResponseDto
{
    public Guid Id { get; set; }

    public Guid? ApiConfigId { get; set; }

    public Guid? RequestConfigId { get; set; }

    public string? Key { get; set; }

    public string? Value { get; set; }

    public string? Type { get; set; }
}
