/*
 * Header data shape with the same six members as HeaderResponseDto: GUID ids and nullable text
 * values.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.Headers.Data;

public class HeadersResponseModel
{
    public Guid Id { get; set; }
    public Guid? ApiConfigId { get; set; }
    public Guid? RequestConfigId { get; set; }

    public string? Key { get; set; }

    public string? Value { get; set; }

    public string? Type { get; set; }

}
