/*
 * Mirrors TransformRequestModel field for field: a Guid Id, TransformId and Type strings, the
 * mapping Guid, Name and OldValue.
 */
using System;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.Transform.Data
{
    public  class TransformResponseModel
    {
        public Guid Id { get; set; }
        public string TransformId { get; set; }
        public string Type { get; set; }
        public Guid RequestConfigRequestSchemaMappingId { get; set; }
        public string Name { get; set; }
        public string OldValue { get; set; }
    }
}
