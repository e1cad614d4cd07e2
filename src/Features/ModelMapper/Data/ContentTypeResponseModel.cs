/*
 * Plain data holder for a content type's id, GUID, name, description, availability, sort position
 * and base, with no logic; its text fields are nullable.
 */
using System;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.ModelMapper.Data
{
    public class ContentTypeResponseModel
    {
        public int Id { get; set; }
        public Guid Guid { get; set; }
        public string? Name { get; set; }
        public string? Description { get; set; }
        public bool IsAvailable { get; set; }
        public int SortOrder { get; set; }
        public string? Base { get; set; }
    }
}
