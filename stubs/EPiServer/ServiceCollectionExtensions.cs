// Stands in for the CMS host's part at start: registers the in-memory stand-ins of the CMS
// services that the host hands in to the add-on.
using EPiServer;
using EPiServer.Core.PropertySettings;
using EPiServer.DataAbstraction;
using EPiServer.Framework.Cache;
using EPiServer.Web;

namespace Microsoft.Extensions.DependencyInjection;

public static class CmsHostStubServiceCollectionExtensions
{
    public static IServiceCollection AddCmsHostStubs(this IServiceCollection services)
    {
        services.AddSingleton<ISynchronizedObjectInstanceCache, MemoryObjectInstanceCache>();
        services.AddSingleton<IContentRepository, MemoryContentRepository>();
        services.AddSingleton<IContentTypeRepository, MemoryContentTypeRepository>();
        services.AddSingleton<IPropertyDefinitionRepository, MemoryPropertyDefinitionRepository>();
        services.AddSingleton<IPropertySettingsRepository, MemoryPropertySettingsRepository>();
        services.AddSingleton<SystemDefinition>();
        return services;
    }
}
