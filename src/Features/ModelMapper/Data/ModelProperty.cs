/*
 * Describes one content-type property as flat, settable fields with no validation or logic between
 * them. Its type and its kind of default come from EPiServer.DataAbstraction enums, and every
 * other field is a plain value or a list of strings.
 */
using EPiServer.DataAbstraction;
using System;
using System.Collections.Generic;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.ModelMapper.Data
{
    public class ModelProperty
    {
        public int ID { get; set; } // ID from the source table
        public string? Name { get; set; } // Name from the source table
        public PropertyDefinitionType Type { get; set; } // Type from the source table
        /// <summary>
        /// Initialised to an empty list, so it can be read or added to before anything is assigned.
        /// </summary>
        public List<string> EnumValues { get; set; } = new List<string>(); // Enum values as List<string>
        public int ContentTypeID { get; set; } // Foreign key from the source table
        /// <summary>
        /// Nullable, unlike ContentTypeID, so a property can exist without a tab.
        /// </summary>
        public int? TabID { get; set; } // Foreign key from the source table
        public string? EditCaption { get; set; } // Edit caption from the source table
        public bool Searchable { get; set; } // Searchable flag from the source table
        public bool LanguageSpecific { get; set; } // Language-specific flag from the source table
        public bool Required { get; set; } // Required flag from the source table
        public bool DisplayEditUI { get; set; } // Display edit UI flag from the source table
        public int FieldOrder { get; set; } // Field order from the source table
        public string? HelpText { get; set; } // Help text from the source table
        public DefaultValueType DefaultValueType { get; set; } // Default value type from the source table
        public string? DefaultValue { get; set; } // Default value from the source table
        public string? PropertySettings { get; set; } // Property settings from the source table
        public bool ListValue { get; set; } // List value flag from the source table
        /// <summary>
        /// Both list bounds are nullable, so an unset bound is distinct from zero.
        /// </summary>
        public int? ListMinItems { get; set; } // List minimum items from the source table
        public int? ListMaxItems { get; set; } // List maximum items from the source table
        /// <summary>
        /// Held as a string rather than a Guid, so no format is checked when it is assigned.
        /// </summary>
        public string? AllowedTypeGuid { get; set; }
    }
}
