// Stands in for SQL Server, which doesn't run here. The context's options are replaced with SQLite
// ones whose text and Guid columns compare ignoring case, as SQL Server's default collation does,
// and an interceptor does SQL Server's part for raw SQL written for it: tables named in the
// "almetor" schema resolve to the SQLite file's tables, and SqlParameter values are handed on as
// SQLite parameters.
using System.Collections;
using System.Data;
using System.Data.Common;
using Microsoft.Data.SqlClient;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Diagnostics;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Microsoft.Extensions.DependencyInjection;

public static class SqliteInPlaceOfSqlServerExtensions
{
    /// <summary>Call after the library registered its SQL Server context.</summary>
    public static IServiceCollection UseSqliteInPlaceOfSqlServer<TContext>(this IServiceCollection services, string connectionString)
        where TContext : DbContext
    {
        var options = new DbContextOptionsBuilder<TContext>()
            .UseSqlite(connectionString)
            .AddInterceptors(new SqlServerStandInInterceptor())
            .ReplaceService<IModelCustomizer, CaseInsensitiveModelCustomizer>()
            .Options;
        services.Replace(ServiceDescriptor.Singleton(options));
        return services;
    }
}

/// <summary>Gives every text and Guid column SQLite's NOCASE collation once the context's own model is built.</summary>
public sealed class CaseInsensitiveModelCustomizer(ModelCustomizerDependencies dependencies) : ModelCustomizer(dependencies)
{
    public override void Customize(ModelBuilder modelBuilder, DbContext context)
    {
        base.Customize(modelBuilder, context);
        foreach (var property in modelBuilder.Model.GetEntityTypes().SelectMany(type => type.GetProperties()))
        {
            var type = Nullable.GetUnderlyingType(property.ClrType) ?? property.ClrType;
            if (type == typeof(string) || type == typeof(Guid)) property.SetCollation("NOCASE");
        }
    }
}

public sealed class SqlServerStandInInterceptor : DbCommandInterceptor
{
    public const string SchemaName = "almetor";

    public override DbCommand CommandCreated(CommandEndEventData eventData, DbCommand result) =>
        new SqlParameterCommand((SqliteCommand)result);

    /// <summary>SQLite keeps Guids as upper-case text, as the EF SQLite provider writes them.</summary>
    private static object ToSqlite(object value) => value is SqlParameter parameter
        ? new SqliteParameter(parameter.ParameterName, parameter.Value is Guid guid ? guid.ToString().ToUpperInvariant() : parameter.Value ?? DBNull.Value)
        : value;

    private sealed class SqlParameterCommand(SqliteCommand inner) : DbCommand
    {
        private readonly SqlParameterCollection _parameters = new(inner.Parameters);

        /// <summary>
        /// SQLite has one schema per file, so "almetor." names the table in it, and it reads no
        /// "(max)" length in a column type such as varbinary(max).
        /// </summary>
        [System.Diagnostics.CodeAnalysis.AllowNull]
        public override string CommandText
        {
            get => inner.CommandText;
            set => inner.CommandText = value?.Replace(SchemaName + ".", string.Empty).Replace("(max)", string.Empty);
        }
        public override int CommandTimeout { get => inner.CommandTimeout; set => inner.CommandTimeout = value; }
        public override CommandType CommandType { get => inner.CommandType; set => inner.CommandType = value; }
        public override UpdateRowSource UpdatedRowSource { get => inner.UpdatedRowSource; set => inner.UpdatedRowSource = value; }
        protected override DbConnection? DbConnection { get => inner.Connection; set => inner.Connection = (SqliteConnection?)value; }
        protected override DbParameterCollection DbParameterCollection => _parameters;
        protected override DbTransaction? DbTransaction { get => inner.Transaction; set => inner.Transaction = (SqliteTransaction?)value; }
        public override bool DesignTimeVisible { get => inner.DesignTimeVisible; set => inner.DesignTimeVisible = value; }
        public override void Cancel() => inner.Cancel();
        protected override DbParameter CreateDbParameter() => inner.CreateParameter();
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => inner.ExecuteReader(behavior);
        public override int ExecuteNonQuery() => inner.ExecuteNonQuery();
        public override object? ExecuteScalar() => inner.ExecuteScalar();
        public override void Prepare() => inner.Prepare();
        protected override void Dispose(bool disposing)
        {
            if (disposing) inner.Dispose();
            base.Dispose(disposing);
        }
    }

    private sealed class SqlParameterCollection(SqliteParameterCollection inner) : DbParameterCollection
    {
        public override int Count => inner.Count;
        public override object SyncRoot => inner.SyncRoot;
        public override int Add(object value) => inner.Add(ToSqlite(value));
        public override void AddRange(Array values) { foreach (var value in values) Add(value); }
        public override void Clear() => inner.Clear();
        public override bool Contains(object value) => inner.Contains(value);
        public override bool Contains(string value) => inner.Contains(value);
        public override void CopyTo(Array array, int index) => inner.CopyTo(array, index);
        public override IEnumerator GetEnumerator() => inner.GetEnumerator();
        protected override DbParameter GetParameter(int index) => inner[index];
        protected override DbParameter GetParameter(string parameterName) => inner[parameterName];
        public override int IndexOf(object value) => inner.IndexOf(value);
        public override int IndexOf(string parameterName) => inner.IndexOf(parameterName);
        public override void Insert(int index, object value) => inner.Insert(index, ToSqlite(value));
        public override void Remove(object value) => inner.Remove(value);
        public override void RemoveAt(int index) => inner.RemoveAt(index);
        public override void RemoveAt(string parameterName) => inner.RemoveAt(parameterName);
        protected override void SetParameter(int index, DbParameter value) => inner[index] = (SqliteParameter)value;
        protected override void SetParameter(string parameterName, DbParameter value) => inner[parameterName] = (SqliteParameter)value;
    }
}
