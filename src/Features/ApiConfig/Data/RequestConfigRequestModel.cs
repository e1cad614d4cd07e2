/*
 * Request model for one request configuration inside an API config: its HTTP method or action
 * method as text, an optional request schema and headers, and where parameters go.
 * ParameterLocation is a non-nullable enum, so an omitted value stays 0, which matches none of its
 * named members.
 */
using Obnonia.ApiConnector.Optimizely.Core.Common.Enums;
using Obnonia.ApiConnector.Optimizely.Core.Entities;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Data
{
    using System.ComponentModel.DataAnnotations;

    public class RequestConfigRequestModel
    {
        public Guid Id { get; set; }

        public bool IsNew { get; set; }

        public string? Name { get; set; }

        public string? HttpMethod { get; set; }

        public string? ActionMethod { get; set; }

        public RequestSchemaRequestModel? RequestSchema { get; set; }

        public IEnumerable<HeadersRequestModel>? Headers { get; set; }

        public ParameterLocation ParameterLocation { get; set; }

        public string? Name_Path { get; set; }
    }
}
