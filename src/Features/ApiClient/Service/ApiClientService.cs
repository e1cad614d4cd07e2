/*
 * Sends a saved request configuration to its external REST or SOAP endpoint and returns the reply
 * wrapped in a DataResponse. Both public CallApiAsync methods build a generator delegate that
 * turns the latest-modified mapping's template and property values into a URL and body. One of two
 * private send paths then loads the configuration, picks the final URL, attaches the resolved
 * headers, sends, optionally logs the round-trip and runs the mapping's transforms over the reply.
 * The snapshot path also writes the reply into that mapping's success or failure body and saves
 * it. Every public call clears the shared data context's change tracker before returning.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Obnonia.ApiConnector.Optimizely.Core.Common;
using Obnonia.ApiConnector.Optimizely.Core.Common.Enums;
using Obnonia.ApiConnector.Optimizely.Core.Common.Utility;
using Obnonia.ApiConnector.Optimizely.Core.Data;
using Obnonia.ApiConnector.Optimizely.Core.Entities;
using Obnonia.ApiConnector.Optimizely.Core.Features.ApiClient.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Service;
using Obnonia.ApiConnector.Optimizely.Core.Features.Configuration;
using Obnonia.ApiConnector.Optimizely.Core.Features.GlobalSettings.Service;
using Obnonia.ApiConnector.Optimizely.Core.Features.ModelMapper.Service;
using Obnonia.ApiConnector.Optimizely.Core.Features.ModelMapper.Service.REST;
using Obnonia.ApiConnector.Optimizely.Core.Features.RequestConfig.Service;
using Obnonia.ApiConnector.Optimizely.Core.Features.RequestLogging.Service;
using Obnonia.ApiConnector.Optimizely.Core.Features.Transform.Service;
using Obnonia.ApiConnector.Optimizely.Core.Services;
using System.Net;
using System.Net.Http.Json;
using System.Text;
using Obnonia.ApiConnector.Optimizely.Core.Features.RequestTransform;
using Obnonia.ApiConnector.Optimizely.Core.Models;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.ApiClient.Service
{
    using RequestConfig = Obnonia.ApiConnector.Optimizely.Core.Entities.RequestConfig;

    public class ApiClientService : IApiClientService
    {
        private readonly IHttpClientFactory _httpClientFactory;

        private readonly IModelMapperService _modelMapperService;

        private readonly IRestModelMapperService _restModelMapperService;
        public IApiConfigService _apiConfigService;

        public IRequestConfigService _requestConfigService;

        private readonly ITransformService _transformService;
        
        private readonly ILogger<ApiClientService> _logger;

        private readonly IGlobalSettingsService _globalSettingsService;

        private readonly IRequestLoggingService _requestLoggingService;

        /// <summary>
        /// Shared by both send paths: the snapshot path writes the latest mapping back through it,
        /// and each public call clears its change tracker afterwards.
        /// </summary>
        private readonly IApiConnectorDataContext _dbContext;
        
        private readonly DataConverterService _dataConverterService;

        /// <summary>
        /// Read only for ErrorResponseIdentifiers, which can turn a 200 reply into a failure in the
        /// snapshot path.
        /// </summary>
        private readonly AddOnSetupOptions _addOnSetupOptions;

        /// <summary>
        /// Produces the header list added to each outgoing message from the API config and the
        /// request's own headers.
        /// </summary>
        private readonly IOutboundHeaderResolver _outboundHeaderResolver;

        public ApiClientService(
            IApiConnectorDataContext context,
            IHttpClientFactory httpClientFactory,
            IModelMapperService modelMapperService,
            IRestModelMapperService restModelMapperService,
            IApiConfigService apiConfigService,
            IRequestConfigService requestConfigService,
            ITransformService transformService,
            ILogger<ApiClientService> logger,
            IApiConnectorDataContext dbContext,
            DataConverterService dataConverterService,
            IGlobalSettingsService globalSettingsService,
            IRequestLoggingService requestLoggingService,
            IOptions<AddOnSetupOptions> addOnSetupOptions,
            IOutboundHeaderResolver outboundHeaderResolver
            )
        {
            _httpClientFactory = httpClientFactory;
            _modelMapperService = modelMapperService;
            _restModelMapperService = restModelMapperService;
            _apiConfigService = apiConfigService;
            _requestConfigService = requestConfigService;
            _transformService = transformService;
            _logger = logger;
            _dbContext = dbContext;
            _dataConverterService = dataConverterService;
            _globalSettingsService = globalSettingsService;
            _requestLoggingService = requestLoggingService;
            // The options value is captured once at construction, so this instance sees the
            // settings as they were then.
            _addOnSetupOptions = addOnSetupOptions.Value;
            _outboundHeaderResolver = outboundHeaderResolver;
        }

        /// <summary>
        /// Snapshot-enabled request flow. Branches for SOAP vs REST, logs the round-trip if enabled,
        /// runs the response through the mapping transform chain, and persists the request/response
        /// payload back to RequestConfigRequestSchemaMapping via UpsertSuccessResponse / UpsertFailureResponse.
        /// </summary>
        private async Task<DataResponse<string>> SendAndSnapshotHttpRequestAsync(
            Guid requestConfigId,
            Func<RequestConfig, Task<(string requestUrl, string requestBody)>> generateRequestDataFunc)
        {
            var globalSettings = await _globalSettingsService.GetAsync();
            // Loaded without AsNoTracking, unlike the plain send path, because this path later
            // marks the latest mapping as modified and saves it through the same context.
            var requestConfig = await _dbContext.RequestConfig
                .Where(x => x.Id == requestConfigId)
                .Select(RequestConfigSendProjection.ForSnapshotPath())
                .SingleOrDefaultAsync();

            // An unknown id throws instead of producing an error DataResponse.
            if (requestConfig == null)
                throw new ArgumentNullException(nameof(requestConfig));

            // The generator runs before the URL is chosen; its requestUrl is used only for REST
            // GET and DELETE, while its body is used only for POST and PUT.
            var (requestUrl, requestBody) = await generateRequestDataFunc(requestConfig);
            HttpClient client = _httpClientFactory.CreateClient();
            // Headers go onto the request message rather than the client defaults, so they apply
            // to this one request only.
            IReadOnlyList<OutboundHeader> resolvedHeaders = _outboundHeaderResolver.Resolve(requestConfig.ApiConfig,
                requestConfig.Headers);
            string url;
            // For SOAP, the target address comes from the request's "wsa:To" SOAP header;
            // SingleOrDefault yields null when no such header exists and throws when there are
            // two.
            if (string.Equals(requestConfig.ApiConfig.Type, "SOAP", StringComparison.OrdinalIgnoreCase))
            {
                url = requestConfig.Headers.SingleOrDefault(h => h.Type == "SOAP" && h.Key == "wsa:To")?.Value;
            }
            else
            {
                // The client comes fresh from the factory on each call, so clearing its defaults
                // and asking for JSON affects only this request.
                client.DefaultRequestHeaders.Clear();
                client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));

                // Only for GET and DELETE does the generator's URL, which may carry query or path
                // parameters, reach the wire.
                if (requestConfig.HttpVerb.Equals("GET", StringComparison.OrdinalIgnoreCase) ||
                    requestConfig.HttpVerb.Equals("DELETE", StringComparison.OrdinalIgnoreCase))
                {
                    url = requestUrl;
                }
                else
                {
                    // Other verbs post to the API base URL plus Action, with exactly one slash
                    // between them: "base/" and "/orders" give "base/orders"; an empty Action
                    // leaves the base URL as it is.
                    url = requestConfig.ApiConfig.Url;
                    if (!string.IsNullOrEmpty(requestConfig.Action))
                        url = url.TrimEnd('/') + "/" + requestConfig.Action.TrimStart('/');
                }
            }

            var httpMethod = requestConfig.HttpVerb.ToHttpMethod();
            using var requestMessage = new HttpRequestMessage(httpMethod, url);
            foreach (OutboundHeader outbound in resolvedHeaders)
            {
                requestMessage.Headers.TryAddWithoutValidation(outbound.Key, outbound.Value);
            }

            var errors = new List<Error>();
            // Only POST and PUT get a body in this path; a null body is sent as empty content.
            if (httpMethod == HttpMethod.Post || httpMethod == HttpMethod.Put)
            {
                string mediaType = string.Equals(requestConfig.ApiConfig.Type, "SOAP", StringComparison.OrdinalIgnoreCase)
                    ? "application/soap+xml"
                    : "application/json";
                requestMessage.Content = new StringContent(requestBody ?? string.Empty, Encoding.UTF8, mediaType);
            }

            // SendAsync buffers the whole response by default, so the repeated ReadAsStringAsync
            // calls below all see the same text.
            using var response = await client.SendAsync(requestMessage);

            // The logged request body is read back from the message content, or logged as empty
            // when no content was attached.
            if (globalSettings.IsRequestLoggingEnabled)
            {
                string requestBodyString = requestMessage.Content != null
                    ? await requestMessage.Content.ReadAsStringAsync()
                    : string.Empty;
                string responseBodyString = await response.Content.ReadAsStringAsync();
                ApiProtocol logProtocol = string.Equals(requestConfig.ApiConfig.Type, "SOAP", StringComparison.OrdinalIgnoreCase)
                    ? ApiProtocol.SOAP
                    : ApiProtocol.REST;
                await _requestLoggingService.LogRequest(
                    requestBodyString,
                    responseBodyString,
                    logProtocol,
                    requestConfigId
                );
            }

            var responseBody = await response.Content.ReadAsStringAsync();
            // Each configured identifier is a case-insensitive substring test on the body; any hit
            // forces the status to 500. For example, a 200 reply whose body contains an identifier
            // goes down the failure branch.
            var statusCode = _addOnSetupOptions.ErrorResponseIdentifiers != null &&
                             _addOnSetupOptions.ErrorResponseIdentifiers.Any(x =>
                                 responseBody.Contains(x, StringComparison.OrdinalIgnoreCase))
                ? HttpStatusCode.InternalServerError
                : response.StatusCode;

            // Any status other than exactly 200 counts as failure here, including other 2xx codes:
            // a 204 reply is treated as an error with the detail "Error in response".
            if (!response.IsSuccessStatusCode || statusCode != HttpStatusCode.OK)
            {
                errors.Add(new Error
                {
                    Title = "HTTP Error",
                    Detail = statusCode != HttpStatusCode.OK
                        ? "Error in response"
                        : response.ReasonPhrase ?? "Unknown error"
                });

                // The failure body is stored on the latest mapping (SOAP replies converted to JSON
                // first) and saved before the error response is built.
                var failureBody = await response.Content.ReadAsStringAsync();
                failureBody = UpsertFailureResponse(failureBody, requestConfig, requestConfig.ApiConfig.Type);
                await _dbContext.SaveChangesAsync();

                // CreateErrorResponse switches on the overridden status, so an identifier-matched
                // 200 reply comes back as 500 "INTERNAL_ERROR".
                return CreateErrorResponse(response, statusCode, failureBody, errors);
            }

            // The mapping with the newest Modified value drives the transforms; with no mappings,
            // FirstOrDefault returns null and reading Id throws.
            var mappingId = requestConfig.Mappings
                .OrderByDescending(x => x.Modified)
                .FirstOrDefault()
                .Id;
            var transforms = requestConfig.Mappings
                .SingleOrDefault(x => x.Id == mappingId)
                .Transforms;

            // Without transforms the raw reply is both stored as the success body and returned.
            if (!transforms.Any())
            {
                var responseString = await response.Content.ReadAsStringAsync();
                UpsertSuccessResponse(responseString, requestConfig);
                await _dbContext.SaveChangesAsync();

                var okResponse = DataResponseFactory.Ok(responseString, response.ReasonPhrase ?? "Success");
                okResponse.Errors = errors;
                return okResponse;
            }

            // Transforms run in order, each receiving the previous output. A failing transform is
            // logged and recorded in errors, the body keeps its last good value, and the chain
            // goes on; the call still returns Ok with those errors attached.
            foreach (var transform in transforms)
            {
                try
                {
                    responseBody = await _transformService.Transform(transform.TransformId, responseBody, transform.Name);
                }
                catch (Exception ex)
                {
                    errors.Add(new Error { Title = "Transform Error", Detail = ex.Message });
                    _logger.LogError(ex, $"{ApiConnectorCoreConstants.LogPrefix} Failed to transform data.");
                }
            }

            // The stored success body is the transformed text, not the raw reply.
            UpsertSuccessResponse(responseBody, requestConfig);
            await _dbContext.SaveChangesAsync();

            var transformedResponse = DataResponseFactory.Ok(responseBody, response.ReasonPhrase ?? "Success");
            transformedResponse.Errors = errors;
            return transformedResponse;
        }

        /// <summary>
        /// HTTP send + transform without tracking. No request/response snapshot is persisted;
        /// the round-trip is logged if request logging is enabled.
        /// </summary>
        private async Task<DataResponse<string>> SendHttpRequestAsync(
            Guid requestConfigId,
            Func<RequestConfig, Task<(string requestUrl, string requestBody)>> generateRequestDataFunc)
        {
            var globalSettings = await _globalSettingsService.GetAsync();
            // No tracking is needed here because nothing is written back to the database.
            var requestConfig = await _dbContext.RequestConfig.AsNoTracking()
                .Where(x => x.Id == requestConfigId)
                .Select(RequestConfigSendProjection.ForSendPath())
                .SingleOrDefaultAsync();

            if (requestConfig == null)
                throw new ArgumentNullException(nameof(requestConfig));

            var (requestUrl, requestBody) = await generateRequestDataFunc(requestConfig);
            HttpClient client = _httpClientFactory.CreateClient();
            IReadOnlyList<OutboundHeader> resolvedHeaders = _outboundHeaderResolver.Resolve(requestConfig.ApiConfig,
                requestConfig.Headers);
            string url;
            if (string.Equals(requestConfig.ApiConfig.Type, "SOAP", StringComparison.OrdinalIgnoreCase))
            {
                // Same URL rules as the snapshot path: the SOAP "wsa:To" header, the generator URL
                // for GET and DELETE, and base URL plus Action otherwise.
                url = requestConfig.Headers.SingleOrDefault(h => h.Type == "SOAP" && h.Key == "wsa:To")?.Value;
            }
            else if (requestConfig.HttpVerb.Equals("GET", StringComparison.OrdinalIgnoreCase) ||
                     requestConfig.HttpVerb.Equals("DELETE", StringComparison.OrdinalIgnoreCase))
            {
                url = requestUrl;
            }
            else
            {
                url = requestConfig.ApiConfig.Url;
                if (!string.IsNullOrEmpty(requestConfig.Action))
                    url = url.TrimEnd('/') + "/" + requestConfig.Action.TrimStart('/');
            }

            var httpMethod = requestConfig.HttpVerb.ToHttpMethod();
            using var requestMessage = new HttpRequestMessage(httpMethod, url);
            foreach (OutboundHeader outbound in resolvedHeaders)
            {
                requestMessage.Headers.TryAddWithoutValidation(outbound.Key, outbound.Value);
            }

            // Unlike the snapshot path, content is attached for every verb, including GET and
            // DELETE.
            var errors = new List<Error>();
            string mediaType = string.Equals(requestConfig.ApiConfig.Type, "SOAP", StringComparison.OrdinalIgnoreCase)
                ? "application/soap+xml"
                : "application/json";
            requestMessage.Content = new StringContent(requestBody, Encoding.UTF8, mediaType);

            using var response = await client.SendAsync(requestMessage);

            if (globalSettings.IsRequestLoggingEnabled)
            {
                string requestBodyString = await requestMessage.Content.ReadAsStringAsync();
                string responseBodyString = await response.Content.ReadAsStringAsync();
                ApiProtocol logProtocol = string.Equals(requestConfig.ApiConfig.Type, "SOAP", StringComparison.OrdinalIgnoreCase)
                    ? ApiProtocol.SOAP
                    : ApiProtocol.REST;
                await _requestLoggingService.LogRequest(
                    requestBodyString,
                    responseBodyString,
                    logProtocol,
                    requestConfigId
                );
            }

            // This path does not check the status code: an error reply still goes through the
            // transforms and is returned via Ok with the reply's reason phrase.
            var responseBody = await response.Content.ReadAsStringAsync();
            var mappingId = requestConfig.Mappings
                .OrderByDescending(x => x.Modified)
                .FirstOrDefault()
                .Id;
            var transforms = requestConfig.Mappings
                .SingleOrDefault(x => x.Id == mappingId)
                .Transforms;

            if (!transforms.Any())
            {
                var okResponse = DataResponseFactory.Ok(responseBody, response.ReasonPhrase ?? "Success");
                okResponse.Errors = errors;
                return okResponse;
            }

            foreach (var transform in transforms)
            {
                try
                {
                    responseBody = await _transformService.Transform(transform.TransformId, responseBody, transform.Name);
                }
                catch (Exception ex)
                {
                    errors.Add(new Error { Title = "Transform Error", Detail = ex.Message });
                    _logger.LogError(ex, $"{ApiConnectorCoreConstants.LogPrefix} Failed to transform data.");
                }
            }

            var transformedResponse = DataResponseFactory.Ok(responseBody, response.ReasonPhrase ?? "Success");
            transformedResponse.Errors = errors;
            return transformedResponse;
        }


        /// <summary>
        /// Convenience entry point. Reads the saved request shape for the given requestConfigId,
        /// fills it with the saved test values of its properties and sends it.
        /// No request/response snapshot is persisted.
        /// </summary>
        public async Task<DataResponse<string>> CallApiAsync(Guid requestConfigId)
        {
            // Property values come from each property's saved TestValue rather than from the
            // caller, and the plain send path is used, so nothing is stored.
            var result = await SendHttpRequestAsync(requestConfigId, async (requestConfig) =>
            {
                // Picks the most recently modified mapping, the same one the send paths read
                // transforms from.
                var mapping = requestConfig.Mappings.OrderByDescending(x => x.Modified).FirstOrDefault();
                // The stored template bytes are decoded as UTF-8; a null template becomes an empty
                // string.
                var requestTemplateBody = mapping.BodyPlaceholders != null ? Encoding.UTF8.GetString(mapping.BodyPlaceholders) : string.Empty;

                // IsIncluded is passed on as IsNilIncludedByDefault; a null Properties collection
                // leaves requestProperties null, which is then passed along as it is.
                var requestProperties = mapping.Properties?.Select(property => new RequestProperty
                {
                    Placeholder = property.Placeholder,
                    Value = property.TestValue,
                    IsNilIncludedByDefault = property.IsIncluded,
                    ParameterLocation = property.ParameterLocation
                }).ToList();

                // Debug log for properties
                _logger.LogError("{MappingId}", mapping?.Id);
                // Writes the mapping id and each property's placeholder, value and location to the
                // log, or notes that the mapping has no properties.
                if (requestProperties == null || requestProperties.Count() == 0)
                {
                    _logger.LogError("No properties found for mapping {MappingId}", mapping?.Id);
                }
                else
                {
                    foreach (var p in requestProperties)
                    {
                        _logger.LogError("Property: Placeholder={Placeholder}, Value={Value}, ParameterLocation={Location}", p.Placeholder, p.Value, p.ParameterLocation);
                    }
                }

                var baseUrl = requestConfig.ApiConfig.Url?.TrimEnd('/') ?? string.Empty;
                var endpointPath = mapping.RestEndpointPath?.TrimStart('/') ?? string.Empty;
                // Trimming on both sides keeps exactly one slash: "base/" and "/items" give
                // "base/items"; an empty path leaves a trailing slash.
                var url = $"{baseUrl}/{endpointPath}";
                var requestBody = string.Empty;

                // Only an exact "REST" type goes through BuildRestRequestData; every other type,
                // SOAP included, fills the template through the model mapper.
                if (requestConfig.ApiConfig.Type == "REST")
                {
                    return BuildRestRequestData(requestConfig, url, requestTemplateBody, requestProperties);
                }
                else
                {
                    requestBody = _modelMapperService.MapRequest(requestTemplateBody, requestProperties);
                }

                return (url, requestBody);
            });
            // Detaches everything the call loaded, so a later call on the same context reads fresh
            // rows.
            _dbContext.ChangeTracker.Clear();
            return result;
        }

        /// <summary>
        /// Overload with caller-supplied properties, optionally reshaped by the transform delegate.
        /// When enableSnapshot is set, persists the request/response payload back to
        /// RequestConfigRequestSchemaMapping.
        /// </summary>
        public async Task<DataResponse<string>> CallApiAsync(
            Guid requestConfigId,
            IEnumerable<RequestProperty> properties,
            RequestTransformDelegate transformDelegate = null,
            bool enableSnapshot = true)
        {
            // The caller's properties are captured; when a transform delegate is given, it
            // replaces them before the URL and body are built.
            Func<RequestConfig, Task<(string requestUrl, string requestBody)>> generateFunc = async (requestConfig) =>
            {
                var mapping = requestConfig.Mappings.OrderByDescending(x => x.Modified).FirstOrDefault();
                string requestTemplateBody = mapping?.BodyPlaceholders != null ? Encoding.UTF8.GetString(mapping.BodyPlaceholders) : string.Empty;

                if (transformDelegate is not null)
                {
                    properties = transformDelegate(properties);
                }

                var baseUrl = requestConfig.ApiConfig.Url?.TrimEnd('/') ?? string.Empty;
                var endpointPath = mapping.RestEndpointPath?.TrimStart('/') ?? string.Empty;
                var url = $"{baseUrl}/{endpointPath}";
                var requestBody = string.Empty;

                if (requestConfig.ApiConfig.Type == "REST")
                {
                    return BuildRestRequestData(requestConfig, url, requestTemplateBody, properties);
                }
                else
                {
                    requestBody = _modelMapperService.MapRequest(requestTemplateBody, properties);
                }

                return (url, requestBody);
            };

            // The snapshot path is the default; with enableSnapshot set to false the reply is
            // neither status-checked nor stored.
            DataResponse<string> result = enableSnapshot
                ? await SendAndSnapshotHttpRequestAsync(requestConfigId, generateFunc)
                : await SendHttpRequestAsync(requestConfigId, generateFunc);
            // Clears tracked entities after either path, including the mapping the snapshot path
            // just saved.
            _dbContext.ChangeTracker.Clear();
            return result;
        }
        /// <summary>
        /// Stores a failure reply on the most recently modified mapping and returns the text that
        /// was stored, which becomes the failure body of the error response.
        /// </summary>
        private string UpsertFailureResponse(string failureResponseBody, RequestConfig requestConfig, string apiProtocol)
        {
            // Only an exact, case-sensitive "SOAP" protocol value triggers the XML-to-JSON
            // conversion.
            if (apiProtocol == "SOAP")
            {
                failureResponseBody = _dataConverterService.ConvertXmlToJson(failureResponseBody);
            }

            // Encoding to Base64 and decoding straight back yields the UTF-8 bytes of the body,
            // which are what gets stored.
            var failureResponseBodyBase64String = Convert.ToBase64String(Encoding.UTF8.GetBytes(failureResponseBody));

            var requestSchemaMapping = requestConfig.Mappings
                .OrderByDescending(x => x.Modified)
                .FirstOrDefault();

            requestSchemaMapping.FailureResponseBody = Convert.FromBase64String(failureResponseBodyBase64String);

            // Update marks the mapping as modified; nothing is written until the caller's
            // SaveChangesAsync runs.
            _dbContext.RequestConfigRequestSchemaMapping.Update(requestSchemaMapping);

            return failureResponseBody;
        }

        /// <summary>
        /// Stores a success reply as UTF-8 bytes on the most recently modified mapping; the caller
        /// must save afterwards.
        /// </summary>
        private void UpsertSuccessResponse(string successResponseBody, RequestConfig requestConfig)
        {
            var successResponseBodyBase64String = Convert.ToBase64String(Encoding.UTF8.GetBytes(successResponseBody));

            var requestSchemaMapping = requestConfig.Mappings
                .OrderByDescending(x => x.Modified)
                .FirstOrDefault();

            requestSchemaMapping.SuccessResponseBody = Convert.FromBase64String(successResponseBodyBase64String);

            _dbContext.RequestConfigRequestSchemaMapping.Update(requestSchemaMapping);
        }

        /// <summary>
        /// Builds URL and body for REST requests based on HTTP verb and parameter locations.
        /// GET/DELETE: QUERY/PATH properties go to the URL
        /// Other verbs: BODY properties (or those without a location) go in the body
        /// </summary>
        private (string url, string body) BuildRestRequestData(
            RequestConfig requestConfig,
            string url,
            string placeholderBody,
            IEnumerable<RequestProperty> properties)
        {
            // Properties with a QUERY or PATH location, in any letter case, are candidates for the
            // URL.
            var queryOrPathProperties = properties?
                .Where(p => (p.ParameterLocation?.Equals("QUERY", StringComparison.OrdinalIgnoreCase) == true) ||
                           (p.ParameterLocation?.Equals("PATH", StringComparison.OrdinalIgnoreCase) == true));

            // BODY properties and those with no location go into the body; any other location is
            // used in neither the URL nor the body.
            var bodyProperties = properties?
                .Where(p => (p.ParameterLocation?.Equals("BODY", StringComparison.OrdinalIgnoreCase) == true) ||
                           string.IsNullOrEmpty(p.ParameterLocation));

            var requestBody = string.Empty;

            // For GET and DELETE the placeholder body is ignored and the body stays empty. For
            // example, properties id (PATH), q (QUERY) and x (BODY) give a URL built from id and q
            // and no body.
            if (requestConfig.HttpVerb.Equals("GET", StringComparison.OrdinalIgnoreCase) ||
                requestConfig.HttpVerb.Equals("DELETE", StringComparison.OrdinalIgnoreCase))
            {
                // GET/DELETE: query/path properties go to the URL
                url = _restModelMapperService.BuildUrlWithParameters(url, queryOrPathProperties);
            }
            else
            {
                // Other verbs: body properties go in the body
                requestBody = _restModelMapperService.BuildJsonRequestBody(placeholderBody, bodyProperties);
            }

            // A null property list passes null filters on to the REST mapper.
            return (url, requestBody);
        }

        private DataResponse<string> CreateErrorResponse(
            HttpResponseMessage response,
            HttpStatusCode statusCode,
            string failureBody,
            IList<Error> errors)
        {
            var reason = response.ReasonPhrase ?? "Unknown error";

            // The four known status codes get fixed messages and drop the reply body; any other
            // code, such as 409, returns the failure body with that numeric status,
            // "UNHANDLED_ERROR" and the reason phrase.
            return statusCode switch
            {
                HttpStatusCode.BadRequest => DataResponseFactory.BadRequest<string>("Bad Request", "BAD_REQUEST", errors),
                HttpStatusCode.Unauthorized => DataResponseFactory.Unauthorized<string>("Unauthorized", "UNAUTHORIZED", errors),
                HttpStatusCode.NotFound => DataResponseFactory.NotFound<string>("Not Found", "NOT_FOUND", errors),
                HttpStatusCode.InternalServerError => DataResponseFactory.InternalServerError<string>("Internal Server Error", "INTERNAL_ERROR", errors),
                _ => new DataResponse<string>(failureBody, (int)statusCode, "UNHANDLED_ERROR", reason, errors)
            };
        }
    }
}
