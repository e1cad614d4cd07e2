/*
 * Request model for a request schema, whose Name is required and limited to 100 characters.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Data
{
    using System.ComponentModel.DataAnnotations;

    public class RequestSchemaRequestModel
    {
        public Guid Id { get; set; }
        
        public bool IsNew { get; set; }

        [Required]
        [StringLength(100)]
        public string? Name { get; set; }

        /// <summary>
        /// RegularExpressionAttribute requires the whole value to match, so the text must begin
        /// with &lt;schema and end with &lt;/schema&gt;, over any number of lines. Null and empty
        /// values pass because the attribute skips them.
        /// </summary>
        [RegularExpression(@"(?s)<schema.*?>.*?<\/schema>", 
            ErrorMessage = "Schema must contain XML schema with schema tags", 
            ErrorMessageResourceName = default, 
            ErrorMessageResourceType = default)]
        public string? Xml { get; set; }
    }
}
