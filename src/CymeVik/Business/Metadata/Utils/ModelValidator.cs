/*
 * Checks an entity object against its metadata and collects rule failures as a list of errors
 * instead of throwing for them. Validate walks the metadata object's public instance fields and
 * maps each field's name to the entity's property name through MetadataUtils.ConvertToUiName. It
 * then reads that property from the model by reflection and hands the value to ValidateProperty.
 * Only required-value and maximum string length rules are checked.
 */
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Errors;
using System;
using System.Collections.Generic;
using System.Reflection;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Metadata.Utils
{
    public static class ModelValidator
    {
        public static List<CymeVikError> Validate(EntityType entityType, object model, object metadata)
        {
            var errors = new List<CymeVikError>();
            var entityClassType = model.GetType();
            // The enum member name serves as the entity name, so if the member is Screenshot, then
            // "ScreenshotId" resolves to the model's "Id" property.
            var entityTypeName = entityType.ToString();
            var metadataProperties = metadata.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public);

            foreach (var metadataField in metadataProperties)
            {
                var propertyMetadata = metadataField.GetValue(metadata) as PropertyMetadata;
                if (propertyMetadata == null)
                {
                    // One public instance field holding something other than a PropertyMetadata,
                    // or holding null, aborts validation of the whole model.
                    throw new Exception("The metadata object passed in is not a valid metadata class.");
                }

                // We don't bother validating certain things because we don't expect them from the client or they will be set automatically.
                if (propertyMetadata.Name == "LastUpdateDate" || propertyMetadata.Name == "LastUpdateUserId" || propertyMetadata.Name == "RowVersion")
                {
                    continue;
                }

                // Check to see if the entity class has a matching property for this metadata.
                var uiName = MetadataUtils.ConvertToUiName(entityTypeName, propertyMetadata.Name);
                // The lookup is case-sensitive, and metadata with no matching public property is
                // silently skipped.
                var entityProperty = entityClassType.GetProperty(uiName, BindingFlags.Instance | BindingFlags.Public);
                if (entityProperty == null) { continue; }

                var propertyValue = entityProperty.GetValue(model);
                ValidateProperty(propertyMetadata, propertyValue, errors);
            }

            return errors;
        }

        private static void ValidateProperty(PropertyMetadata metadata, object value, IList<CymeVikError> errors)
        {
            // Check for a required property.
            if (metadata.IsRequired && value == null)
            {
                errors.Add(ErrorDefinition.Entity.RequiredFieldWithNoValue.ToError(metadata.Name));
            }

            // Check for string lengths.
            if (metadata.Length.HasValue && metadata.Type == typeof(string))
            {
                var stringValue = value as string;
                // A null string skips the length check. With a Length of 50, a 51-character value
                // produces an error that carries the value and the limit.
                if (stringValue != null && stringValue.Length > metadata.Length)
                {
                    errors.Add(ErrorDefinition.Entity.ValueExceedsMaxLength.ToError(metadata.Name, stringValue, metadata.Length.Value));
                }
            }
        }
    }
}
