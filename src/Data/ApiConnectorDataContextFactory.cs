/*
 * EF Core design-time tools such as migrations use this to build the context outside the app. It
 * targets a LocalDB database, keeps migrations in the Core assembly and passes a no-op logger.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;
using Microsoft.Extensions.Logging.Abstractions;

namespace Obnonia.ApiConnector.Optimizely.Core.Data
{
    public sealed class ApiConnectorDataContextFactory : IDesignTimeDbContextFactory<ApiConnectorDataContext>
    {
        public ApiConnectorDataContext CreateDbContext(string[] args)
        {
            return new ApiConnectorDataContext(new DbContextOptionsBuilder<ApiConnectorDataContext>().UseSqlServer("Server=(localdb)\\MSSQLLocalDB;Database=ObnoniaApiConnectorDesignTime;Trusted_Connection=True;", sqlOptions =>
            {
                sqlOptions.MigrationsAssembly("Obnonia.ApiConnector.Optimizely.Core");
            }).Options, NullLogger<ApiConnectorDataContext>.Instance);
        }
    }
}
