/*
 * Wraps another IApiClientService and adds licence handling around each call. Both overloads await
 * the licence gate first, pass every argument unchanged to the inner service, and then report the
 * call to the gate only when the response status is 200. The inner service's response is returned
 * as it is, whether or not it was counted.
 */
using Obnonia.ApiConnector.Optimizely.Core.Features.ApiClient.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.License.Service;
using Obnonia.ApiConnector.Optimizely.Core.Models;
using Obnonia.ApiConnector.Optimizely.Core.Features.RequestTransform;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.ApiClient.Service;

/// <summary>
/// Adds the connector's execution-licensing checks around API calls.
/// </summary>
public sealed class LicensedApiClientService : IApiClientService
{
    private readonly IApiClientService _inner;
    private readonly ILicenseGate _licenseGate;

    public LicensedApiClientService(IApiClientService inner, ILicenseGate licenseGate)
    {
        _inner = inner;
        _licenseGate = licenseGate;
    }

    /// <inheritdoc />
    public async Task<DataResponse<string>> CallApiAsync(System.Guid requestConfigId)
    {
        // Awaited before delegating, so the inner service runs only after the gate's check has
        // completed.
        await _licenseGate.EnsureRequestAllowedAsync();
        var response = await _inner.CallApiAsync(requestConfigId);
        // Counting runs after the inner call returns, so the status is known before anything is
        // recorded.
        await CountIfSuccessfulAsync(response);
        return response;
    }

    /// <inheritdoc />
    public async Task<DataResponse<string>> CallApiAsync(
        System.Guid requestConfigId,
        IEnumerable<RequestProperty> properties,
        RequestTransformDelegate transformDelegate = null,
        bool enableSnapshot = true)
    {
        await _licenseGate.EnsureRequestAllowedAsync();
        var response = await _inner.CallApiAsync(requestConfigId, properties, transformDelegate, enableSnapshot);
        await CountIfSuccessfulAsync(response);
        return response;
    }

    /// <summary>
    /// Counts only successful calls. HTTP 200 is the platform's single success contract, so
    /// destination failures and connector failures never consume request units.
    /// </summary>
    /// <param name="response">The response to inspect.</param>
    private async Task CountIfSuccessfulAsync(DataResponse<string> response)
    {
        // The null check covers an inner service that returns no response; a status such as 201 or
        // 500 is not counted.
        if (response != null && response.Status == 200)
        {
            await _licenseGate.RecordSuccessfulRequestAsync();
        }
    }
}
