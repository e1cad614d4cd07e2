/*
 * CMS block that links a request config (by id) to its mapping model content and mapping id;
 * ModelMapperService creates one per seeded mapping.
 */
using EPiServer.Core;

namespace Obnonia.ApiConnector.Optimizely.Shared.Features.RequestMapping
{
    public class ApiRequestConfigurationBlock : BlockData
    {
        public virtual string ApiRequest { get; set; }
        public virtual ContentReference RequestMappingModel { get; set; }
        public virtual string MappingConfiguration { get; set; }
    }
}
