/*
 * Attaches a dropdown option list to a content property definition. It saves a new settings
 * container holding the options, then points the definition at that container and saves the
 * definition.
 */
using EPiServer.Core.PropertySettings;
using EPiServer.DataAbstraction;
using EPiServer.SpecializedProperties.PropertySettings;
using System;
using System.Collections.Generic;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.ModelMapper.Service
{
    public class PropertySettingsService: IPropertySettingsService
    {
        private readonly IPropertySettingsRepository _propertySettingsRepository;
        private readonly IPropertyDefinitionRepository _propertyDefinitionRepository;
        private readonly IContentTypeRepository _contentTypeRepository;

        public PropertySettingsService(IPropertySettingsRepository propertySettingsRepository, IPropertyDefinitionRepository propertyDefinitionRepository,
            IContentTypeRepository contentTypeRepository)
        {
            _propertySettingsRepository = propertySettingsRepository;
            _propertyDefinitionRepository = propertyDefinitionRepository;
            _contentTypeRepository = contentTypeRepository;
        }

        /// <summary>
        /// Each call builds a fresh container with new guids around a MultipleOptionsListSettings
        /// of the dictionary, so the definition ends up pointing at new settings rather than edited
        /// ones.
        /// </summary>
        public void AddDropdownNameLabelsToPropertyDefinition(Dictionary<string, string> nameLabelDictionary, PropertyDefinition property)
        {
            var existingSettings = new MultipleOptionsListSettings
            {
                ListOptions = nameLabelDictionary
            };

            var settingsContainer = new PropertySettingsContainer(Guid.NewGuid());
            var container = new PropertySettingsWrapper(Guid.NewGuid(), "Local", "", false, false, existingSettings);

            settingsContainer.AddSettings(container);

            // The container is saved before its Id is copied to SettingsID, so the definition
            // references stored settings; the definition is then saved to keep that link.
            _propertySettingsRepository.Save(settingsContainer);

            property.SettingsID = settingsContainer.Id;
            // Save updated property definition
            _propertyDefinitionRepository.Save(property);
        }
    }
}
