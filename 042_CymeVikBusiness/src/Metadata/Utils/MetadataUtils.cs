/*
 * Builds UI-facing property models from metadata objects and maps database field names to UI
 * names. CreateModel reads either the Properties dictionary of a ModelMetadataBase or the public
 * fields of any other object. It turns each PropertyMetadata into a PropertyMetadataModel and keys
 * the sorted result by UI name. A field whose type is itself a metadata class, or an IEnumerable
 * of one, is expanded recursively into a nested model. ModelValidator also uses ConvertToUiName to
 * find model properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Common.Core.Entities;
using System.Collections;

namespace CymeVik.Business.Metadata.Utils
{
	public static class MetadataUtils
	{
		/// <summary>
		/// Dictionary containing specific field name replacements
		/// </summary>
		private static readonly IDictionary<string, string> NameMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
		{
			{ "AllowAnonymousDataEntry", "AnonymousDataEntry" },
			{ "AllowRegistration", "Registration" },
			{ "BrowserTypeId", "BrowserType" },
			{ "FieldSize", "Length" },
			{ "FooterHorizontalTextAlignmentId", "FooterHorizontalTextAlignment" },
			{ "PageOrientationId", "PageOrientation" },
			{ "PageSizeId", "PageSize" },
			{ "PageTypeId", "PageType" },
			{ "SendEncounterDueNotifications", "SendNotifications" },
			{ "EncounterDateDouble", "SecondaryDate" },
			{ "UserTypeId", "UserType" },
			{ "CausalityId", "Causality" },
			{ "SeriousnessId", "Seriousness" },
			{"CreateDate", "Created"},
			{"SentDate", "Sent"},
			{"PriorityId", "Priority"},
			{"StatusId", "Status"},
			{ "Name1", "FirstName" },
			{ "Name2", "LastName"},
			{ "CreationDate", "Created" },
			{ "LastLoginDate", "LastLogin" },
			{ "LastPasswordChangeDate", "LastPasswordChange" },
			{ "CloseDate", "Closed" },
			{ "ResolveDate", "Resolved" }
		};

		public static SortedDictionary<string, PropertyMetadataModel> CreateModel(object metadata)
		{
			if (metadata is ModelMetadataBase)
			{
				return CreateModelFromModelMetadata((ModelMetadataBase)metadata);
			}

			return CreateModelByReflection(metadata);
		}

		public static SortedDictionary<string, PropertyMetadataModel> CreateModelFromModelMetadata(ModelMetadataBase metadata)
		{
			SortedDictionary<string, PropertyMetadataModel> list = new SortedDictionary<string, PropertyMetadataModel>();						

			string entityName = metadata.GetType().Name;
			var fieldNames = metadata.Properties.Keys;
			
			foreach (var fieldName in fieldNames)
			{
				var propertyMetadata = metadata.Properties[fieldName];

				PropertyMetadataModel model = CreatePropertyModel(entityName, propertyMetadata);
				// Add throws ArgumentException if two fields map to the same UI name, for example
				// CreationDate and CreateDate both becoming Created.
				list.Add(model.Name, model);
			}

			return list;
		}


		public static SortedDictionary<string, PropertyMetadataModel> CreateModelByReflection(object metadata)
		{
			SortedDictionary<string, PropertyMetadataModel> list = new SortedDictionary<string, PropertyMetadataModel>();

			var metadataType = metadata.GetType();
			string entityName = metadataType.Name;
			// GetFields returns every public field, static ones included, and each must hold a
			// PropertyMetadata or the cast below throws.
			var fields = metadataType.GetFields();
			foreach (var field in fields)
			{
				PropertyMetadata propertyMetadata = (PropertyMetadata)field.GetValue(metadata);

				PropertyMetadataModel model = CreatePropertyModel(entityName, propertyMetadata);
				list.Add(model.Name, model);
			}

			return list;
		}

		private static PropertyMetadataModel CreatePropertyModel(string entityName, PropertyMetadata metadata)
		{
			// Removes every occurrence of Metadata, so UserMetadata gives User, the prefix that
			// ConvertToUiName strips.
			entityName = entityName.Replace("Metadata", "");

			bool isArray = IsArray(metadata.Type);
			object type = GetPropertyType(metadata.Type, isArray);

			PropertyMetadataModel model = new PropertyMetadataModel(metadata, type, isArray);
			model.Name = MetadataUtils.ConvertToUiName(entityName, model.Name);
			return model;
		}

		private static object GetPropertyType(Type type, bool isArray)
		{
			// A type whose name ends in Metadata is instantiated through its parameterless
			// constructor and expanded into a nested model dictionary instead of a type name.
			if (type.Name.EndsWith("Metadata"))
			{
				object nestedMetadata = CreateMetadatInstance(type);
				return MetadataUtils.CreateModel(nestedMetadata);
			}
			// For IEnumerable<T> the element type T is instantiated the same way, so T needs a
			// parameterless constructor.
			if (isArray)
			{
				Type[] propertyTypes = type.GetGenericArguments();
				Type propertyType = propertyTypes[0];

				object nestedMetadata = CreateMetadatInstance(propertyType);


				return MetadataUtils.CreateModel(nestedMetadata);
			}
			return GetBasicTypeName(type) ;
		}

		private static object CreateMetadatInstance(Type metadataType)
		{
			return Activator.CreateInstance(metadataType);
		}

		private static string GetBasicTypeName(Type type)
		{
			if (type == typeof(int))
			{
				return "int";
			}
			if (type == typeof(float))
			{
				return "float";
			}
			if (type == typeof(double))
			{
				return "double";
			}
			if (type == typeof(decimal))
			{
				return "decimal";
			}
			if (type == typeof(string))
			{
				return "string";
			}
			if (type == typeof(DateTime))
			{
				return "datetime";
			}
			if (type == typeof(bool))
			{
				return "bool";
			}
			if (type == typeof(object))
			{
				return "object";
			}

			// Other types fall back to their CLR name, so Guid gives Guid and long gives Int64.
			return type.Name;
		}

		private static bool IsArray(Type type)
		{
			// Only IEnumerable<T> itself counts, so List<T> or T[] fields are not treated as
			// arrays.
			return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>);
		}		


		/// <summary>
		/// Takes in a field name from the PropertyMetadata objects (which will match the actual database field name) and converts
		/// it to a format that looks better for the UI
		/// </summary>
		/// <param name="entityName"></param>
		/// <param name="fieldName"></param>
		/// <returns></returns>
		public static string ConvertToUiName(string entityName, string fieldName)
		{
			// First quickly check our map for any renames

			string tempName;
			// NameMap ignores case and is checked before every rule below, so fieldsize becomes
			// Length and CreationDate becomes Created.
			if (NameMap.TryGetValue(fieldName, out tempName))
			{
				return tempName;
			}

			// remove entity off field names (i.e.  FooId becomes Id)
			if (fieldName == entityName + "Id")
			{
				return "Id";
			}
			if (fieldName == entityName + "Name")
			{
				return "Name";
			}

			// Remove Is prefix from fields
			if (fieldName.Length > 2 && fieldName.StartsWith("Is") && Char.IsUpper(fieldName[2]))
			{
				return fieldName.Substring(2);
			}

			if (fieldName.Length > 3 && fieldName.StartsWith("Has") && Char.IsUpper(fieldName[3]))
			{
				return fieldName.Substring(3);
			}

			return fieldName;
		}
	}
}
