/*
 * Builds a name-sorted map of client-facing property descriptions from a metadata object.
 * CreateModel picks one of two paths. A ModelMetadataBase supplies its Properties dictionary. Any
 * other object is read through its public fields, each of which must hold a PropertyMetadata.
 * Every entry passes through CreatePropertyModel, which works out the array flag and the type.
 * Nested metadata types are instantiated and fed back into CreateModel, so the result can nest.
 * Names are rewritten by ConvertToUiName, which ModelValidator also uses to match metadata to
 * entity properties.
 */
using Newtonsoft.Json;
using CymeVik.Common.Core.Entities;
using System;
using System.Collections.Generic;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Metadata.Utils
{
    public static class MetadataUtils
    {
        public static SortedDictionary<string, PropertyMetadataModel> CreateModel(object metadata)
        {
            // The `as` cast yields null for any other type, which sends the object down the
            // reflection path.
            var classMetadata = metadata as ModelMetadataBase;
            if (classMetadata != null)
            {
                return CreateModelFromModelMetadata(classMetadata);
            }

            return CreateModelByReflection(metadata);
        }

        public static SortedDictionary<string, PropertyMetadataModel> CreateModelFromModelMetadata(ModelMetadataBase metadata)
        {
            var modelProperties = new SortedDictionary<string, PropertyMetadataModel>();
            var entityName = metadata.GetType().Name;
            foreach (var key in metadata.Properties.Keys)
            {
                var propertyMetadata = metadata.Properties[key];
                var propertyModel = CreatePropertyModel(entityName, propertyMetadata);
                // SortedDictionary.Add throws on a duplicate key, so two properties mapping to one
                // UI name fail the whole build; for example, "CreateDate" and "CreationDate" both
                // map to "Created".
                modelProperties.Add(propertyModel.Name, propertyModel);
            }

            return modelProperties;
        }

        public static SortedDictionary<string, PropertyMetadataModel> CreateModelByReflection(object metadata)
        {
            var modelProperties = new SortedDictionary<string, PropertyMetadataModel>();
            var metadataType = metadata.GetType();
            var entityName = metadataType.Name;
            // GetFields with no flags returns all public fields, static ones included.
            foreach (var field in metadataType.GetFields())
            {
                // A direct cast, so a public field holding anything other than a PropertyMetadata
                // throws InvalidCastException.
                var propertyMetadata = (PropertyMetadata)field.GetValue(metadata);
                var propertyModel = CreatePropertyModel(entityName, propertyMetadata);
                modelProperties.Add(propertyModel.Name, propertyModel);
            }

            return modelProperties;
        }

        private static PropertyMetadataModel CreatePropertyModel(string entityName, PropertyMetadata metadata)
        {
            // Removes every occurrence of "Metadata", so "ScreenshotMetadata" becomes "Screenshot"
            // and ConvertToUiName can match "ScreenshotId".
            entityName = entityName.Replace("Metadata", "");
            var isArray = IsArray(metadata.Type);
            var type = GetPropertyType(metadata.Type, isArray);
            var propertyModel = new PropertyMetadataModel(metadata, type, isArray);

            // The constructor copies metadata.Name as is; only here is it replaced with the client
            // name.
            propertyModel.Name = ConvertToUiName(entityName, propertyModel.Name);

            return propertyModel;
        }

        private static object GetPropertyType(Type type, bool isArray)
        {
            // A type whose name ends in "Metadata" is treated as nested metadata. It is built with
            // Activator, which needs a public parameterless constructor, and is then described
            // recursively.
            if (type.Name.EndsWith("Metadata"))
            {
                return CreateModel(CreateMetadatInstance(type));
            }
            else if (isArray)
            {
                // For IEnumerable<T>, the element type T is instantiated and described as metadata
                // whatever its name.
                return CreateModel(CreateMetadatInstance(type.GetGenericArguments()[0]));
            }
            else
            {
                return GetBasicTypeName(type);
            }
        }

        private static object CreateMetadatInstance(Type metadataType)
        {
            return Activator.CreateInstance(metadataType);
        }

        /// <summary>
        /// Known CLR types get short lowercase names. Any other type falls back to its CLR short
        /// name; for example, int? gives "Nullable`1".
        /// </summary>
        private static string GetBasicTypeName(Type type)
        {
            // If we're using the methods below, switch statements are not applicable.
            if (type == typeof(Int32)) return "int";
            if (type == typeof(Single)) return "float";
            if (type == typeof(Double)) return "double";
            if (type == typeof(Decimal)) return "decimal";
            if (type == typeof(String)) return "string";
            if (type == typeof(DateTime)) return "datetime";
            if (type == typeof(Boolean)) return "bool";
            if (type == typeof(Object)) return "object";
            else return type.Name;
        }

        /// <summary>
        /// Only a type whose generic definition is exactly IEnumerable&lt;&gt; counts.
        /// List&lt;T&gt; and T[] are not treated as arrays.
        /// </summary>
        private static bool IsArray(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>);
        }

        // Strips the entity name off of the specified fieldName based on the entityName such that:
        // "ScreenshotId" in the "Screenshot" entity will map to "Id" on the client.
        public static string ConvertToUiName(string entityName, string fieldName)
        {
            // The map is checked first and ignores case, so it overrides the rules below; for
            // example, "UserTypeId" becomes "UserType" instead of passing through unchanged.
            if (NameMap.TryGetValue(fieldName, out string uiName)) { return uiName; }
            // This comparison is ordinal and case-sensitive, unlike the NameMap lookup.
            if (fieldName == entityName + "Id") { return "Id"; }
            if (fieldName == entityName + "Name") { return "Name"; }
            // The prefix is dropped only when an uppercase letter follows it: "IsActive" becomes
            // "Active", while "Island" and a bare "Is" stay unchanged.
            if (fieldName.Length > 2 && fieldName.StartsWith("Is") && char.IsUpper(fieldName[2])) { return fieldName.Substring(2); }
            if (fieldName.Length > 3 && fieldName.StartsWith("Has") && char.IsUpper(fieldName[3])) { return fieldName.Substring(3); }

            // No change needed. Just return the field name.
            return fieldName;
        }

        // A mapping of server field names to client field names that don't conform to the standard
        // that all client fields have the server field name with the entity name stripped off.
        private static readonly IDictionary<string, string> NameMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            {"AllowAnonymousDataEntry",             "AnonymousDataEntry"},
            {"AllowRegistration",                   "Registration"},
            {"BrowserTypeId",                       "BrowserType"},
            {"FieldSize",                           "Length"},
            {"FooterHorizontalTextAlignmentId",     "FooterHorizontalTextAlignment"},
            {"PageOrientationId",                   "PageOrientation"},
            {"PageSizeId",                          "PageSize"},
            {"PageTypeId",                          "PageType"},
            {"SendEncounterDueNotifications",       "SendNotifications"},
            {"EncounterDateDouble",                 "SecondaryDate"},
            {"UserTypeId",                          "UserType"},
            {"CausalityId",                         "Causality"},
            {"SeriousnessId",                       "Seriousness"},
            {"CreateDate",                          "Created"},
            {"SentDate",                            "Sent"},
            {"CreationDate",                        "Created"},
            {"LastLoginDate",                       "LastLogin"},
            {"LastPasswordChangeDate",              "LastPasswordChange"},
            {"CloseDate",                           "Closed"},
            {"ResolveDate",                         "Resolved"},
        };

    }
}
