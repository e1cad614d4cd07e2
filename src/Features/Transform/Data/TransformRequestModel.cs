/*
 * Describes one transform to apply: its Guid, the transform's string id and type, the mapping's
 * Guid, a name and an OldValue string.
 */
using System;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.Transform.Data
{
    public class TransformRequestModel
    {
        public Guid Id { get; set; }
        public string TransformId { get; set; }
        public string Type { get; set; }
        public Guid RequestConfigRequestSchemaMappingId { get; set; }
        public string Name { get; set; }
        public string OldValue { get; set; }
    }
}
