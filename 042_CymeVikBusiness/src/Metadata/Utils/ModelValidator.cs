/*
 * Checks a model object against a metadata object. Every public instance field of the metadata
 * must be a PropertyMetadata; its name is converted to a UI name, and the model property with that
 * name is checked for a required value and a maximum string length. All errors are collected and
 * returned together.
 */
using System;
using System.Collections.Generic;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Enums;
using System.Reflection;

namespace CymeVik.Business.Metadata.Utils
{
	public static class ModelValidator
	{
		public static List<CymeVikError> Validate(EntityType entityType, object model, object metadata)
		{
			List<CymeVikError> errors = new List<CymeVikError>();

			Type modelType = model.GetType();
			// The enum name serves as the entity prefix, so a field named with that prefix plus Id
			// is looked up on the model as Id.
			string entityName = entityType.ToString();

			FieldInfo[] fields = metadata.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);
			foreach (FieldInfo field in fields)
			{
				object metadataMember = field.GetValue(metadata);
				PropertyMetadata propertyMetadata = metadataMember as PropertyMetadata;

				if (propertyMetadata == null)
				{
					throw new Exception("The metadata object passed in is not a valid metadata class.");
				}

				// Skip certain fields
				if (propertyMetadata.Name == "LastUpdateDate" || propertyMetadata.Name == "LastUpdateUserId" || propertyMetadata.Name == "RowVersion")
				{
					continue;
				}

				string uiName = MetadataUtils.ConvertToUiName(entityName, propertyMetadata.Name);
				PropertyInfo property = modelType.GetProperty(uiName, BindingFlags.Public | BindingFlags.Instance);

				// Metadata fields with no matching public property on the model are skipped
				// without an error.
				if (property == null)
				{
					continue;
				}

				object value = property.GetValue(model);

				ValidateProperty(propertyMetadata, value, errors);
			}

			return errors;
		}

		private static void ValidateProperty(PropertyMetadata metadata, object value, IList<CymeVikError> errors)
		{
			// Check required field
			if (metadata.IsRequired)
			{
				if (value == null)
				{
					errors.Add(ErrorDefinition.Entity.RequiredFieldWithNoValue.ToError(metadata.Name));
				}
			}

			// Check string length
			if (metadata.Length != null && metadata.Type == typeof(string))
			{
				// A null or non-string value skips the length test, while a 21-character value
				// checked against a Length of 20 adds ValueExceedsMaxLength.
				string sValue = value as string;

				if (sValue != null && sValue.Length > metadata.Length)
				{
					errors.Add(ErrorDefinition.Entity.ValueExceedsMaxLength.ToError(metadata.Name, sValue, metadata.Length.Value));
				}
			}			
		}
	}
}
