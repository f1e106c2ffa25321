// Stand-in for the ModelMetadataExtensions library (namespace ModelMetadataExtensions), which no
// registry serves. Written for this project from the calls its code makes; it is not the library's
// code. It does the work the name says: an MVC 5 DataAnnotations metadata provider that, by naming
// convention, takes a property's display name and its validation messages from a resource class
// (the generated class of a .resx file, whose public static string properties are the entries).
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Web.Mvc;

namespace ModelMetadataExtensions
{
    /// <summary>
    /// Marks a model class whose properties take the conventions; with a ResourceType it names the
    /// resource class to read instead of the provider's default one.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = true)]
    public class MetadataConventionsAttribute : Attribute
    {
        public Type ResourceType { get; set; }
    }

    /// <summary>
    /// Conventions, for a property P of a model class C read from the resource class R:
    /// - display name (where no display name is given by an attribute): entry "C_P", else "P";
    /// - message of a validation attribute XAttribute that names no message of its own: entry "C_P_X",
    ///   else "P_X", else "X" (the attribute then reads the message from R).
    /// With requireConventionAttribute, only classes marked [MetadataConventions] take them.
    /// </summary>
    public class ConventionalModelMetadataProvider : DataAnnotationsModelMetadataProvider
    {
        private readonly bool _requireConventionAttribute;
        private readonly Type _defaultResourceType;

        public ConventionalModelMetadataProvider(bool requireConventionAttribute)
            : this(requireConventionAttribute, null)
        {
        }

        public ConventionalModelMetadataProvider(bool requireConventionAttribute, Type defaultResourceType)
        {
            _requireConventionAttribute = requireConventionAttribute;
            _defaultResourceType = defaultResourceType;
        }

        protected override ModelMetadata CreateMetadata(IEnumerable<Attribute> attributes, Type containerType,
            Func<object> modelAccessor, Type modelType, string propertyName)
        {
            var attributeList = attributes.ToList();
            Type resourceType = containerType == null || propertyName == null ? null : GetResourceType(containerType);

            if (resourceType != null)
            {
                foreach (var validation in attributeList.OfType<ValidationAttribute>())
                {
                    if (!String.IsNullOrEmpty(validation.ErrorMessage) || !String.IsNullOrEmpty(validation.ErrorMessageResourceName))
                    {
                        continue;
                    }
                    string name = validation.GetType().Name;
                    if (name.EndsWith("Attribute", StringComparison.Ordinal))
                    {
                        name = name.Substring(0, name.Length - "Attribute".Length);
                    }
                    string key = FindKey(resourceType,
                        containerType.Name + "_" + propertyName + "_" + name, propertyName + "_" + name, name);
                    if (key != null)
                    {
                        validation.ErrorMessageResourceType = resourceType;
                        validation.ErrorMessageResourceName = key;
                    }
                }
            }

            var metadata = base.CreateMetadata(attributeList, containerType, modelAccessor, modelType, propertyName);

            if (resourceType != null && metadata.DisplayName == null)
            {
                string key = FindKey(resourceType, containerType.Name + "_" + propertyName, propertyName);
                if (key != null)
                {
                    metadata.DisplayName = GetString(resourceType, key);
                }
            }
            return metadata;
        }

        private Type GetResourceType(Type containerType)
        {
            var marker = (MetadataConventionsAttribute)Attribute.GetCustomAttribute(containerType, typeof(MetadataConventionsAttribute));
            if (marker == null && _requireConventionAttribute)
            {
                return null;
            }
            return marker != null && marker.ResourceType != null ? marker.ResourceType : _defaultResourceType;
        }

        private static string FindKey(Type resourceType, params string[] keys)
        {
            return keys.FirstOrDefault(key => GetString(resourceType, key) != null);
        }

        private static string GetString(Type resourceType, string key)
        {
            var property = resourceType.GetProperty(key, BindingFlags.Public | BindingFlags.Static);
            if (property == null || property.PropertyType != typeof(string))
            {
                return null;
            }
            return (string)property.GetValue(null, null);
        }
    }
}
