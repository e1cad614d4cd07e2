/*
 * Builds the add-on's database in the "almetor" schema on SQL Server. Up creates thirteen tables
 * with their keys and indexes and seeds one LicenseUsage row, and Down drops the same thirteen
 * tables. Up creates every principal table before any table whose foreign key points at it, and
 * Down drops dependents first, because SQL Server refuses a key to a missing table and refuses to
 * drop a referenced one. AC_ApiConfig is the root: request configs, REST endpoints and request
 * schemas cascade from it, and headers point at an ApiConfig or a RequestConfig. Properties and
 * transforms cascade from the mapping rows that pair a request config with a request schema.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Obnonia.ApiConnector.Optimizely.Core.Migrations
{
    /// <inheritdoc />
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Creates the schema only if it is absent, so Up does not fail where "almetor" already
            // exists. Down leaves the schema in place.
            migrationBuilder.EnsureSchema(
                name: "almetor");

            // Type is the column AuditRepository compares against its excluded API type. The four
            // defaults (TimeoutSeconds 30, FollowRedirects true, IgnoreSSLErrors false, IsEnabled
            // true) apply only when an INSERT omits the column; since these columns are nullable,
            // an explicit NULL is stored as NULL.
            migrationBuilder.CreateTable(
                name: "AC_ApiConfig",
                schema: "almetor",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Description = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Url = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ImportDateTime = table.Column<DateTime>(type: "datetime2", nullable: false),
                    SchemaData = table.Column<byte[]>(type: "varbinary(max)", nullable: true),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime2", nullable: false),
                    ModifiedBy = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Type = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AuthenticationMethod = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    UserAgent = table.Column<string>(type: "nvarchar(200)", maxLength: 200, nullable: true),
                    JsonSettings = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    RateLimitRequestsPerMinute = table.Column<int>(type: "int", nullable: true),
                    DefaultContentType = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: true),
                    DefaultAcceptType = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: true),
                    TimeoutSeconds = table.Column<int>(type: "int", nullable: true, defaultValue: 30),
                    FollowRedirects = table.Column<bool>(type: "bit", nullable: true, defaultValue: true),
                    IgnoreSSLErrors = table.Column<bool>(type: "bit", nullable: true, defaultValue: false),
                    IsEnabled = table.Column<bool>(type: "bit", nullable: true, defaultValue: true)
                },
                constraints: table =>
                {
                    // Like every Id in this migration, the key has no database default, so each
                    // insert has to supply the Guid.
                    table.PrimaryKey("PK_AC_ApiConfig", x => x.Id);
                });

            // RequestConfigId here is a plain column with no foreign key, so a log row keeps its
            // value after the request config it names is deleted. RequestBody is capped at 8000
            // bytes while ResponseBody is unbounded, and User and TraceId are non-Unicode
            // varchar(250).
            migrationBuilder.CreateTable(
                name: "AC_ApiRequestLog",
                schema: "almetor",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Source = table.Column<int>(type: "int", nullable: false),
                    Protocol = table.Column<int>(type: "int", nullable: false),
                    RequestBody = table.Column<byte[]>(type: "varbinary(8000)", maxLength: 8000, nullable: true),
                    ResponseBody = table.Column<byte[]>(type: "varbinary(max)", nullable: true),
                    User = table.Column<string>(type: "varchar(250)", maxLength: 250, nullable: true),
                    Created = table.Column<DateTime>(type: "datetime2", nullable: false),
                    TraceId = table.Column<string>(type: "varchar(250)", maxLength: 250, nullable: true),
                    RequestConfigId = table.Column<Guid>(type: "uniqueidentifier", nullable: false, defaultValue: new Guid("00000000-0000-0000-0000-000000000000"))
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AC_ApiRequestLog", x => x.Id);
                });

            // RecordType and ActionedBy are nvarchar(450) because SQL Server cannot use a
            // max-length column as an index key, and both are keys of the lookup index created
            // below. Identifier stays unbounded text, which AuditRepository compares with ids
            // converted to strings.
            migrationBuilder.CreateTable(
                name: "AC_AuditHeader",
                schema: "almetor",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    RecordType = table.Column<string>(type: "nvarchar(450)", nullable: true),
                    OperationType = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Actioned = table.Column<DateTime>(type: "datetime2", nullable: false),
                    ActionedBy = table.Column<string>(type: "nvarchar(450)", nullable: true),
                    Identifier = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AC_AuditHeader", x => x.Id);
                });

            // No seed row is inserted here, unlike AC_LicenseUsage, so this table starts empty.
            migrationBuilder.CreateTable(
                name: "AC_GlobalSettings",
                schema: "almetor",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    IsRequestLoggingEnabled = table.Column<bool>(type: "bit", nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime2", nullable: false),
                    ModifiedBy = table.Column<string>(type: "varchar(250)", maxLength: 250, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AC_GlobalSettings", x => x.Id);
                });

            // Its starting row is added by the InsertData call after all tables exist.
            migrationBuilder.CreateTable(
                name: "AC_LicenseUsage",
                schema: "almetor",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    RequestCount = table.Column<int>(type: "int", nullable: false),
                    Checksum = table.Column<string>(type: "varchar(100)", maxLength: 100, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AC_LicenseUsage", x => x.Id);
                });

            // The text columns are bounded (255 characters, Description 500), so SQL Server
            // rejects longer values on insert.
            migrationBuilder.CreateTable(
                name: "AC_RequestConfig",
                schema: "almetor",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(255)", maxLength: 255, nullable: true),
                    HttpVerb = table.Column<string>(type: "nvarchar(255)", maxLength: 255, nullable: true),
                    Description = table.Column<string>(type: "nvarchar(500)", maxLength: 500, nullable: true),
                    Modified = table.Column<DateTime>(type: "datetime2", nullable: false),
                    ModifiedBy = table.Column<string>(type: "nvarchar(255)", maxLength: 255, nullable: true),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    Action = table.Column<string>(type: "nvarchar(255)", maxLength: 255, nullable: true),
                    ApiConfigId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    RequestTemplate = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CacheTimeoutMinutes = table.Column<int>(type: "int", nullable: true),
                    ContentEncoding = table.Column<string>(type: "nvarchar(255)", maxLength: 255, nullable: true),
                    RequiresAuthentication = table.Column<bool>(type: "bit", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AC_RequestConfig", x => x.Id);
                    // Cascade: deleting an ApiConfig row deletes its RequestConfig rows in the
                    // same statement.
                    table.ForeignKey(
                        name: "FK_AC_RequestConfig_AC_ApiConfig_ApiConfigId",
                        column: x => x.ApiConfigId,
                        principalSchema: "almetor",
                        principalTable: "AC_ApiConfig",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Path (up to 300 characters) and Method (up to 20) are required, unlike most text
            // columns in this migration.
            migrationBuilder.CreateTable(
                name: "AC_RestEndpoint",
                schema: "almetor",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ApiConfigId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Path = table.Column<string>(type: "nvarchar(300)", maxLength: 300, nullable: false),
                    Method = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    OperationId = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: true),
                    RequiresAuth = table.Column<bool>(type: "bit", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime2", nullable: false),
                    ModifiedBy = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AC_RestEndpoint", x => x.Id);
                    // Cascades from ApiConfig like RequestConfig does. That gives
                    // AC_RequestSchema, which references both this table and ApiConfig, two
                    // possible cascade routes, which is why its endpoint key uses Restrict.
                    table.ForeignKey(
                        name: "FK_AC_RestEndpoint_AC_ApiConfig_ApiConfigId",
                        column: x => x.ApiConfigId,
                        principalSchema: "almetor",
                        principalTable: "AC_ApiConfig",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Field, OldValue and NewValue are unbounded text. AuditRepository looks for rows
            // whose Field is "Type" when excluding an API type.
            migrationBuilder.CreateTable(
                name: "AC_AuditProperty",
                schema: "almetor",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Field = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    OldValue = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    NewValue = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AuditHeaderId = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AC_AuditProperty", x => x.Id);
                    // Deleting an audit header deletes its property rows.
                    table.ForeignKey(
                        name: "FK_AC_AuditProperty_AC_AuditHeader_AuditHeaderId",
                        column: x => x.AuditHeaderId,
                        principalSchema: "almetor",
                        principalTable: "AC_AuditHeader",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Both parent keys are nullable, so a header row may point at an ApiConfig, a
            // RequestConfig, both or neither; nothing in the schema requires exactly one.
            migrationBuilder.CreateTable(
                name: "AC_Header",
                schema: "almetor",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Key = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Value = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Type = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Modified = table.Column<DateTime>(type: "datetime2", nullable: false),
                    ModifiedBy = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ApiConfigId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    RequestConfigId = table.Column<Guid>(type: "uniqueidentifier", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AC_Header", x => x.Id);
                    // No onDelete is given, which MigrationBuilder treats as no action, so the
                    // database refuses to delete an ApiConfig that still has header rows.
                    table.ForeignKey(
                        name: "FK_AC_Header_AC_ApiConfig_ApiConfigId",
                        column: x => x.ApiConfigId,
                        principalSchema: "almetor",
                        principalTable: "AC_ApiConfig",
                        principalColumn: "Id");
                    // The same no-action rule applies here: a RequestConfig with header rows
                    // cannot be deleted until those rows are gone.
                    table.ForeignKey(
                        name: "FK_AC_Header_AC_RequestConfig_RequestConfigId",
                        column: x => x.RequestConfigId,
                        principalSchema: "almetor",
                        principalTable: "AC_RequestConfig",
                        principalColumn: "Id");
                });

            // Each schema belongs to one ApiConfig and may be tied to one REST endpoint, and Body
            // is stored as binary.
            migrationBuilder.CreateTable(
                name: "AC_RequestSchema",
                schema: "almetor",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Action = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Source = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Body = table.Column<byte[]>(type: "varbinary(max)", nullable: true),
                    Modified = table.Column<DateTime>(type: "datetime2", nullable: false),
                    ModifiedBy = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ApiConfigId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    RestEndpointId = table.Column<Guid>(type: "uniqueidentifier", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AC_RequestSchema", x => x.Id);
                    // Deleting an ApiConfig deletes its schemas directly through this key.
                    table.ForeignKey(
                        name: "FK_AC_RequestSchema_AC_ApiConfig_ApiConfigId",
                        column: x => x.ApiConfigId,
                        principalSchema: "almetor",
                        principalTable: "AC_ApiConfig",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Restrict keeps this key from being a second cascade route from ApiConfig
                    // through AC_RestEndpoint, and SQL Server refuses to create a foreign key that
                    // would add multiple cascade paths. A REST endpoint that a schema still
                    // references cannot be deleted on its own.
                    table.ForeignKey(
                        name: "FK_AC_RequestSchema_AC_RestEndpoint_RestEndpointId",
                        column: x => x.RestEndpointId,
                        principalSchema: "almetor",
                        principalTable: "AC_RestEndpoint",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // The response bodies, placeholders and test values are stored as binary.
            // ApiRequestConfigurationBlockContentReference has no foreign key, so nothing in this
            // schema checks it against another table.
            migrationBuilder.CreateTable(
                name: "AC_RequestConfigRequestSchemaMapping",
                schema: "almetor",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    SuccessResponseBody = table.Column<byte[]>(type: "varbinary(max)", nullable: true),
                    FailureResponseBody = table.Column<byte[]>(type: "varbinary(max)", nullable: true),
                    BodyPlaceholders = table.Column<byte[]>(type: "varbinary(max)", nullable: true),
                    BodyTestValues = table.Column<byte[]>(type: "varbinary(max)", nullable: true),
                    Modified = table.Column<DateTime>(type: "datetime2", nullable: false),
                    ModifiedBy = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    RequestSchemaId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    RequestConfigId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ApiRequestConfigurationBlockContentReference = table.Column<Guid>(type: "uniqueidentifier", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AC_RequestConfigRequestSchemaMapping", x => x.Id);
                    // Neither key on this table cascades, so a RequestConfig row with mapping rows
                    // cannot be deleted until those mapping rows are removed.
                    table.ForeignKey(
                        name: "FK_AC_RequestConfigRequestSchemaMapping_AC_RequestConfig_RequestConfigId",
                        column: x => x.RequestConfigId,
                        principalSchema: "almetor",
                        principalTable: "AC_RequestConfig",
                        principalColumn: "Id");
                    // The schema side follows the same no-action rule: a referenced RequestSchema
                    // row cannot be deleted first.
                    table.ForeignKey(
                        name: "FK_AC_RequestConfigRequestSchemaMapping_AC_RequestSchema_RequestSchemaId",
                        column: x => x.RequestSchemaId,
                        principalSchema: "almetor",
                        principalTable: "AC_RequestSchema",
                        principalColumn: "Id");
                });

            // Name, TestValue, Type, XmlNamespace and ParameterLocation are capped at 100
            // characters while Placeholder is unbounded. OrderId is the only nullable number.
            migrationBuilder.CreateTable(
                name: "AC_Property",
                schema: "almetor",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: true),
                    Placeholder = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    TestValue = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: true),
                    Type = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: true),
                    IsNullable = table.Column<bool>(type: "bit", nullable: false),
                    IsCollection = table.Column<bool>(type: "bit", nullable: false),
                    IsIncluded = table.Column<bool>(type: "bit", nullable: false),
                    IsCollectionItem = table.Column<bool>(type: "bit", nullable: false),
                    IsEditable = table.Column<bool>(type: "bit", nullable: false),
                    XmlNamespace = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: true),
                    ParameterLocation = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: true),
                    RequestConfigRequestSchemaMappingId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    OrderId = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AC_Property", x => x.Id);
                    // Deleting a mapping row deletes its properties. This key and the Transform
                    // key below are the only cascades out of the mapping table.
                    table.ForeignKey(
                        name: "FK_AC_Property_AC_RequestConfigRequestSchemaMapping_RequestConfigRequestSchemaMappingId",
                        column: x => x.RequestConfigRequestSchemaMappingId,
                        principalSchema: "almetor",
                        principalTable: "AC_RequestConfigRequestSchemaMapping",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // TransformId is free text, separate from the Guid key Id, and every other column is
            // unbounded text.
            migrationBuilder.CreateTable(
                name: "AC_Transform",
                schema: "almetor",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    TransformId = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Type = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    OldValue = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    RequestConfigRequestSchemaMappingId = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AC_Transform", x => x.Id);
                    // Deleting a mapping row deletes its transforms too.
                    table.ForeignKey(
                        name: "FK_AC_Transform_AC_RequestConfigRequestSchemaMapping_RequestConfigRequestSchemaMappingId",
                        column: x => x.RequestConfigRequestSchemaMappingId,
                        principalSchema: "almetor",
                        principalTable: "AC_RequestConfigRequestSchemaMapping",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Inserts one LicenseUsage row with a fixed Id, a stored checksum string and a
            // RequestCount of 0, so a freshly migrated database does not start with an empty usage
            // table.
            migrationBuilder.InsertData(
                schema: "almetor",
                table: "AC_LicenseUsage",
                columns: new[] { "Id", "Checksum", "RequestCount" },
                values: new object[] { new Guid("a1b2c3d4-0000-0000-0000-00000000ac01"), "zIu47Z9LLdFtygl1RuwlxhEMjDsR4XVL4L2g3mZJW/w=", 0 });

            // Composite index led by Actioned, matching the date range AuditRepository.GetAsync
            // applies on every call; the ActionedBy and RecordType filters follow the date in key
            // order.
            migrationBuilder.CreateIndex(
                name: "idx_ApiConnectorAuditHeader_LookUp",
                schema: "almetor",
                table: "AC_AuditHeader",
                columns: new[] { "Actioned", "ActionedBy", "RecordType" });

            // Indexes AuditHeaderId, so loading an entry's properties and cascading a header
            // delete need not scan the whole table.
            migrationBuilder.CreateIndex(
                name: "idx_ApiConnectorAuditProperty_LookUp",
                schema: "almetor",
                table: "AC_AuditProperty",
                column: "AuditHeaderId");

            // SQL Server does not index foreign key columns on its own. This index and the IX_
            // ones after it give each foreign key column its own index for joins and for the
            // checks run when a parent row is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_AC_Header_ApiConfigId",
                schema: "almetor",
                table: "AC_Header",
                column: "ApiConfigId");

            // Serves header lookups by request config and the no-action check when a RequestConfig
            // is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_AC_Header_RequestConfigId",
                schema: "almetor",
                table: "AC_Header",
                column: "RequestConfigId");

            migrationBuilder.CreateIndex(
                name: "IX_AC_Property_RequestConfigRequestSchemaMappingId",
                schema: "almetor",
                table: "AC_Property",
                column: "RequestConfigRequestSchemaMappingId");

            migrationBuilder.CreateIndex(
                name: "IX_AC_RequestConfig_ApiConfigId",
                schema: "almetor",
                table: "AC_RequestConfig",
                column: "ApiConfigId");

            // The mapping table gets one index per foreign key, here and on RequestSchemaId below.
            migrationBuilder.CreateIndex(
                name: "IX_AC_RequestConfigRequestSchemaMapping_RequestConfigId",
                schema: "almetor",
                table: "AC_RequestConfigRequestSchemaMapping",
                column: "RequestConfigId");

            migrationBuilder.CreateIndex(
                name: "IX_AC_RequestConfigRequestSchemaMapping_RequestSchemaId",
                schema: "almetor",
                table: "AC_RequestConfigRequestSchemaMapping",
                column: "RequestSchemaId");

            migrationBuilder.CreateIndex(
                name: "IX_AC_RequestSchema_ApiConfigId",
                schema: "almetor",
                table: "AC_RequestSchema",
                column: "ApiConfigId");

            // Unique with a filter: at most one schema may point at a given RestEndpointId, while
            // any number may leave it NULL. Without the filter, SQL Server treats NULLs as equal
            // in a unique index and would allow only one NULL row. For example, two schemas with a
            // NULL endpoint are accepted, but a second schema with the same endpoint Guid fails on
            // insert.
            migrationBuilder.CreateIndex(
                name: "IX_AC_RequestSchema_RestEndpointId",
                schema: "almetor",
                table: "AC_RequestSchema",
                column: "RestEndpointId",
                unique: true,
                filter: "[RestEndpointId] IS NOT NULL");

            migrationBuilder.CreateIndex(
                name: "IX_AC_RestEndpoint_ApiConfigId",
                schema: "almetor",
                table: "AC_RestEndpoint",
                column: "ApiConfigId");

            migrationBuilder.CreateIndex(
                name: "IX_AC_Transform_RequestConfigRequestSchemaMappingId",
                schema: "almetor",
                table: "AC_Transform",
                column: "RequestConfigRequestSchemaMappingId");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Tables that nothing references go first: the log, audit properties, settings,
            // headers, usage, properties and transforms. Then come the audit headers and the
            // mapping table, then request configs and schemas, then endpoints, and ApiConfig last.
            // Moving any parent ahead of its dependents would fail on the foreign key.
            migrationBuilder.DropTable(
                name: "AC_ApiRequestLog",
                schema: "almetor");

            migrationBuilder.DropTable(
                name: "AC_AuditProperty",
                schema: "almetor");

            migrationBuilder.DropTable(
                name: "AC_GlobalSettings",
                schema: "almetor");

            migrationBuilder.DropTable(
                name: "AC_Header",
                schema: "almetor");

            migrationBuilder.DropTable(
                name: "AC_LicenseUsage",
                schema: "almetor");

            migrationBuilder.DropTable(
                name: "AC_Property",
                schema: "almetor");

            migrationBuilder.DropTable(
                name: "AC_Transform",
                schema: "almetor");

            // AC_AuditHeader can be dropped only now that AC_AuditProperty is gone.
            migrationBuilder.DropTable(
                name: "AC_AuditHeader",
                schema: "almetor");

            // The mapping table goes after AC_Property and AC_Transform and before
            // AC_RequestConfig and AC_RequestSchema, which it references.
            migrationBuilder.DropTable(
                name: "AC_RequestConfigRequestSchemaMapping",
                schema: "almetor");

            migrationBuilder.DropTable(
                name: "AC_RequestConfig",
                schema: "almetor");

            // AC_RequestSchema is dropped before AC_RestEndpoint because its Restrict key points
            // at that table.
            migrationBuilder.DropTable(
                name: "AC_RequestSchema",
                schema: "almetor");

            migrationBuilder.DropTable(
                name: "AC_RestEndpoint",
                schema: "almetor");

            // AC_ApiConfig is last because four tables referenced it. The almetor schema itself is
            // not dropped.
            migrationBuilder.DropTable(
                name: "AC_ApiConfig",
                schema: "almetor");
        }
    }
}
