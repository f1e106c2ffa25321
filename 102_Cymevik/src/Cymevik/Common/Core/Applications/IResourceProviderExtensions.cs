/*
 * Fetches list-item text for an enum value from an IResourceProvider, trying the value's name
 * first and then its integer form.
 */
using System;

namespace CymeVik.Common.Core.Applications
{
    [System.Obsolete]
    public static class IResourceProviderExtensions
    {
        public static string GetListItemText(
            this IResourceProvider provider, 
            ResourceType type, 
            string resourceName, 
            Enum value)
        {
            string text = provider.GetListItemText(type, resourceName, value.ToString());

            if (string.IsNullOrEmpty(text))
            {
                text = provider.GetListItemText(type, resourceName, TypeConvert.ChangeType<int>(value));
            }
            return text;
        }

        public static string GetListItemText<T>(this IResourceProvider provider, ResourceType type, T value)
        {
            // The runtime type name becomes the resource name; if T is not an enum, the cast below
            // throws InvalidCastException.
            var name = value.GetType().Name;
            return GetListItemText(provider, type, name, (Enum)(object)value);
        }
    }
}
