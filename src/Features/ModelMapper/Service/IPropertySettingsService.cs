/*
 * Attaches dropdown options to an EPiServer property definition. The dictionary's keys become
 * option names and its values become the labels shown.
 */
using EPiServer.DataAbstraction;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.ModelMapper.Service
{
    public interface IPropertySettingsService
    {
        /// <summary>
        /// Sets the ISelectionFactory implementation for a given property definition, so that the dropdown will contain the provided key/name combinations as options.
        /// </summary>
        void AddDropdownNameLabelsToPropertyDefinition(Dictionary<string, string> nameLabelDictionary, PropertyDefinition property);
    }
}
