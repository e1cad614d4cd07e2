/*
 * Turns an enum value into display text by preferring its DescriptionAttribute.
 */
using System.ComponentModel;

namespace Obnonia.ApiConnector.Optimizely.Core.Utilities
{
    internal static class EnumUtilities
    {
        /// <summary>
        /// Returns the description text for a given Enum,
        /// or ToString() if the Enum doesn't have a description
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        internal static string GetEnumDescription(Enum value)
        {
            // Reflects on the enum field whose name equals ToString(), so a member declared as Get
            // with [Description("Read")] yields "Read", and the same member without the attribute
            // yields "Get".
            var attribute = (DescriptionAttribute)
            Attribute.GetCustomAttribute(value.GetType().GetField(value.ToString()),
                typeof(DescriptionAttribute));
            return attribute != null ? attribute.Description : value.ToString();
        }
    }
}
