/*
 * Registers the add-on's database context and its repositories, services and transform handlers in
 * the dependency injection container. AddApiConnectorCoreServices runs a host callback over a
 * fresh AddOnSetupOptions and resolves a connection string from configuration. It then registers
 * the SQL Server context before the remaining dependencies. Every type is registered as transient
 * except the context options, which are scoped, so each resolution builds a new instance.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Obnonia.ApiConnector.Optimizely.Core.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.ApiClient.Service;
using Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Repository;
using Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Service;
using Obnonia.ApiConnector.Optimizely.Core.Features.Audit.Repository;
using Obnonia.ApiConnector.Optimizely.Core.Features.Caching;
using Obnonia.ApiConnector.Optimizely.Core.Features.GlobalSettings.Repository;
using Obnonia.ApiConnector.Optimizely.Core.Features.GlobalSettings.Service;
using Obnonia.ApiConnector.Optimizely.Core.Features.Headers.Repository;
using Obnonia.ApiConnector.Optimizely.Core.Features.Headers.Service;
using Obnonia.ApiConnector.Optimizely.Core.Features.License.Repository;
using Obnonia.ApiConnector.Optimizely.Core.Features.License.Service;
using Obnonia.ApiConnector.Optimizely.Core.Features.ModelMapper.Service;
using Obnonia.ApiConnector.Optimizely.Core.Features.ModelMapper.Service.REST;
using Obnonia.ApiConnector.Optimizely.Core.Features.Property.Repository;
using Obnonia.ApiConnector.Optimizely.Core.Features.Property.Service;
using Obnonia.ApiConnector.Optimizely.Core.Features.RequestConfig.Repository;
using Obnonia.ApiConnector.Optimizely.Core.Features.RequestConfig.Service;
using Obnonia.ApiConnector.Optimizely.Core.Features.RequestLogging.Repository;
using Obnonia.ApiConnector.Optimizely.Core.Features.RequestLogging.Service;
using Obnonia.ApiConnector.Optimizely.Core.Features.RequestSchema.Repository;
using Obnonia.ApiConnector.Optimizely.Core.Features.RequestSchema.Service;
using Obnonia.ApiConnector.Optimizely.Core.Features.RestEndpoint.Repository;
using Obnonia.ApiConnector.Optimizely.Core.Features.RestEndpoint.Service;
using Obnonia.ApiConnector.Optimizely.Core.Features.RestSchema.Repository;
using Obnonia.ApiConnector.Optimizely.Core.Features.RestSchema.Service;
using Obnonia.ApiConnector.Optimizely.Core.Features.Transform;
using Obnonia.ApiConnector.Optimizely.Core.Features.Transform.Implementation;
using Obnonia.ApiConnector.Optimizely.Core.Features.Transform.Repository;
using Obnonia.ApiConnector.Optimizely.Core.Features.Transform.Service;
using Obnonia.ApiConnector.Optimizely.Core.Services;
using Obnonia.ApiConnector.Optimizely.Core.Services.Abstract;
using Obnonia.ApiConnector.Optimizely.Core.Services.Concrete;
using Microsoft.Extensions.Options;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.Configuration;

/// <summary>
/// Values a host sets through the AddApiConnectorCoreServices callback; within this file only
/// ConnectionStringName is read.
/// </summary>
public sealed class AddOnSetupOptions
{
	public string? ConnectionStringName { get; set; }

	public string[]? ErrorResponseIdentifiers { get; set; }

	public string? LicenseFilePath { get; set; }

	public string[]? AuthorizedRoles { get; set; }

	public string[]? AuthenticationSchemes { get; set; }
}

public static class ApiConnectorCoreServiceExtensions
{
	/// <summary>
	/// Call during startup after IConfiguration is registered, because the connection string is
	/// read while registering rather than when services are resolved.
	/// </summary>
	public static IServiceCollection AddApiConnectorCoreServices(this IServiceCollection services,
		Action<AddOnSetupOptions>?
			addOnSetupOptions = null)
	{
		var setupOptions = new AddOnSetupOptions();

		// With a callback, the name is left to the callback. A callback that sets only
		// LicenseFilePath leaves the name null, and the fallback below turns that into
		// EPiServerDB.
		if (addOnSetupOptions is not null)
		{
			addOnSetupOptions(setupOptions);
		}
		else
		{
			setupOptions.ConnectionStringName = "EPiServerDB";
		}

		// Builds a provider from the registrations made so far, only to read IConfiguration;
		// registrations added after this call are not visible to it.
		var serviceProvider = services.BuildServiceProvider();
		var configuration = serviceProvider.GetService<IConfiguration>();

		var connectionStringName = string.IsNullOrWhiteSpace(setupOptions.ConnectionStringName)
			? "EPiServerDB"
			: setupOptions.ConnectionStringName;

		// Null when no IConfiguration is registered or ConnectionStrings has no entry under the
		// name; the value is passed on unchanged.
		var connectionString = configuration?.GetConnectionString(connectionStringName);

		SetUpApiConnectorCoreDatabase(services, connectionString!);
		SetUpApiConnectorCoreDependencies(services);
		services.AddSingleton(Options.Create(setupOptions));

		return services;
	}

	/// <summary>
	/// Repositories and services are transient, except the selection query service, so each consumer
	/// gets its own instance and, through it, its own data context.
	/// </summary>
	internal static void SetUpApiConnectorCoreDependencies(this IServiceCollection services)
	{
		// Repositories
		services.AddTransient<ICacheWrapper, CacheWrapper>();
		services.AddTransient<IApiConfigRepository, ApiConfigRepository>();
		services.AddTransient<IApiRequestLogRepository, ApiRequestLogRepository>();
		services.AddTransient<IAuditRepository, AuditRepository>();
		services.AddTransient<IGlobalSettingsRepository, GlobalSettingsRepository>();
		services.AddTransient<IHeaderRepository, HeaderRepository>();
		services.AddTransient<IPropertyRepository, PropertyRepository>();
		services.AddTransient<IRequestConfigRepository, RequestConfigRepository>();
		services.AddTransient<IRequestSchemaRepository, RequestSchemaRepository>();
		services.AddTransient<IRestEndpointRepository, RestEndpointRepository>();
		services.AddTransient<IRestSchemaRepository, RestSchemaRepository>();
		services.AddTransient<ILicenseUsageRepository, LicenseUsageRepository>();
		services.AddTransient<ISelectionQueryCachingService, SelectionQueryCachingService>();
		// Scoped, so the repository that clears its cache and the caller that lists it share one list.
		services.AddScoped<IRequestConfigSelectionQueryService, RequestConfigSelectionQueryService>();
		services.AddHttpClient();
		services.AddMemoryCache();

		// Services
		services.AddTransient<ApiClientService>();
		// Consumers of IApiClientService receive a LicensedApiClientService that wraps the
		// ApiClientService registered above, together with an ILicenseGate. Registering
		// ApiClientService by its class lets the factory resolve it without looping back to this
		// interface.
		services.AddTransient<IApiClientService>(serviceProvider =>
			new LicensedApiClientService(serviceProvider.GetRequiredService<ApiClientService>(),
				serviceProvider.GetRequiredService<ILicenseGate>()));
		services.AddTransient<ILicenseService, LicenseService>();
		services.AddTransient<ILicenseGate, LicenseGate>();
		services.AddTransient<IOutboundHeaderResolver, OutboundHeaderResolver>();
		services.AddTransient<IRestRequestBuilderService, RestRequestBuilderService>();
		services.AddTransient<IApiConfigService, ApiConfigService>();
		services.AddTransient<IGlobalSettingsService, GlobalSettingsService>();
		services.AddTransient<IHeaderService, HeaderService>();
		services.AddTransient<IModelMapperService, ModelMapperService>();
		services.AddTransient<IRestModelMapperService, RestModelMapperService>();
		services.AddTransient<IPropertyService, PropertyService>();
		services.AddTransient<IPropertySettingsService, PropertySettingsService>();
		services.AddTransient<IRequestConfigService, RequestConfigService>();
		services.AddTransient<IRequestLoggingService, RequestLoggingService>();
		services.AddTransient<IRequestSchemaService, RequestSchemaService>();
		services.AddTransient<IRestEndpointService, RestEndpointService>();
		services.AddTransient<IRestSchemaService, RestSchemaService>();
		services.AddTransient<ITransformService, TransformService>();
		services.AddTransient<ITransformRepository, TransformRepository>();

		// Transform handlers
		services.AddTransient<XmlToJsonTransformer>();
		services.AddTransient<StringToJsonToXmlTransformer>();
		services.AddTransient<JsonTransformer>();
		services.AddTransient<JsonPathTransformer>();
		services.AddTransient<JsonValidationTransformer>();
		services.AddTransient<DataConverterService>();

		// Unified interface for handlers
		services.AddTransient<ITransform, XmlToJsonTransformer>();
		services.AddTransient<ITransform, StringToJsonToXmlTransformer>();
		services.AddTransient<ITransform, JsonTransformer>();
		services.AddTransient<ITransform, JsonPathTransformer>();
		services.AddTransient<ITransform, JsonValidationTransformer>();
	}

	internal static void SetUpApiConnectorCoreDatabase(this IServiceCollection services, string connectionString)
	{
		// The context is transient and its options scoped, matching the transient repositories
		// that take it.
		services.AddDbContext<ApiConnectorDataContext>(options =>
			{
				options.UseSqlServer(connectionString, sqlOptions =>
				{
					sqlOptions.MigrationsAssembly("Obnonia.ApiConnector.Optimizely.Core");
					// Split queries load each included collection with a separate SQL statement
					// instead of one wide join.
					sqlOptions.UseQuerySplittingBehavior(QuerySplittingBehavior.SplitQuery);
				});
			},
			ServiceLifetime.Transient,
			ServiceLifetime.Scoped);

		// Maps the interface the repositories depend on to the context, so each resolution creates
		// a new ApiConnectorDataContext.
		services.AddTransient<IApiConnectorDataContext, ApiConnectorDataContext>();
	}
}
