/*
 * Reads text, tooltips, urls, descriptions, confirmations, images, icons and keyed lists from
 * ASP.NET global resources, with the resource class chosen from the resource type. Most getters
 * append a suffix such as .Text or .ToolTip to the name and format the result when parameters are
 * given. Lists take every cached resource name that starts with a prefix plus a period and use the
 * rest of the name as the key. Text-style getters return null for a missing resource. Error
 * messages get a placeholder instead, and images and icons return an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Constants;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.UI.Resources
{
    public class WebResourceProvider : IResourceProvider
    {
        public IDictionary<TKey, string> GetList<TKey>(ResourceType type, string resourceName)
        {
            // For resourceName 'Colors', names like 'Colors.1' and 'Colors.2' are kept, and '1'
            // and '2' become the keys. The period keeps 'ColorsExtra.1' out of the list.
            var allResources = ResourceNameCache.GetResourceNameList(type);
            var resourceNameWithPeriod = resourceName + ".";
            var resourceList = allResources.Where(s => s.StartsWith(resourceNameWithPeriod));

            IDictionary<TKey, string> resourcesWithText = new Dictionary<TKey, string>();
            foreach (var resource in resourceList)
            {
                // An empty suffix means the full name is looked up as is, with no formatting. A
                // missing entry is stored as a null value.
                var resourceText = GetResourceString(type, resource, "");
                var key = resource.Substring(resourceNameWithPeriod.Length);
                var changedKey = (TKey) ParseKey<TKey>(key);
                // Dictionary.Add throws if two names parse to the same key. For example,
                // 'Colors.1' and 'Colors.01' both become 1 as int keys.
                resourcesWithText.Add(changedKey, resourceText);
            }
            return resourcesWithText;
        }

        public string GetListItemText(ResourceType type, string resourceName, string value)
        {
            // Looks up the name and value joined by a period, with no suffix. For example,
            // 'Colors' and 3 read 'Colors.3'.
            var text = GetResourceString(type, resourceName + "." + value);
            return text;
        }

        public string GetListItemText(ResourceType type, string resourceName, int value)
        {
            var text = GetResourceString(type, resourceName + "." + value);
            return text;
        }

        public IDictionary<int, string> GetListWithIntegerKeys(ResourceType type, string resourceName)
        {
            var allResources = ResourceNameCache.GetResourceNameList(type);
            var resourceNameWithPeriod = resourceName + ".";
            var resourceList = allResources.Where(s => s.StartsWith(resourceNameWithPeriod));

            IDictionary<int, string> resourcesWithText = new Dictionary<int, string>();
            foreach (var resource in resourceList)
            {
                var resourceText = GetResourceString(type, resource, "");
                var key = resource.Substring(resourceNameWithPeriod.Length);
                // int.Parse throws FormatException as soon as any matching name has a non-numeric
                // tail, such as 'Colors.Red'.
                resourcesWithText.Add(int.Parse(key), resourceText);
            }
            return resourcesWithText;
        }

        public string GetConfirmation(ResourceType type, string resourceName, params object[] formatParameters)
        {
            // Reads resourceName.Confirmation, formats it, and then prepares the text for a
            // JavaScript message box.
            return JavaScriptUtils.PrepareStringForMessageBox(GetResourceString(type, resourceName, ".Confirmation", formatParameters));
        }

        public string GetDescription(ResourceType type, string resourceName, params object[] formatParameters)
        {
            return GetResourceString(type, resourceName, ".Description", formatParameters);
        }

        public string GetErrorMessage(ResourceType type, string resourceName, params object[] formatParameters)
        {
            // No suffix is appended here; the name is looked up exactly as given.
            var errorMessage = GetResourceString(type, resourceName, formatParameters);
            if (errorMessage == null)
            {
                // A missing error resource is replaced by a generated placeholder message, so
                // callers never get null from this method.
                errorMessage = ResourceConstants.CreateInvalidResourceMessage(type, resourceName, "");
            }
            return errorMessage;
        }

        public string GetImage(ResourceType type, string resourceName, ImageResolution resolution, params object[] formatParameters)
        {
            // The path comes from the GifSizedByResolution resources under the given name. Format
            // parameters are applied during this lookup.
            var path = GetResourceString(ResourceType.GifSizedByResolution, resourceName, "", formatParameters);
            if (string.IsNullOrEmpty(path))
            {
                return "";
            }

            var gifPath = path;
            // The stored path is itself a format string, with {0} replaced by the resolution's
            // integer value. With ImageResolution.None, the path is used as stored.
            if (resolution != ImageResolution.None)
            {
                gifPath = string.Format(path, (int)resolution);
            }

            var absolutePath = UrlUtils.GetImagePath(gifPath);
            return VirtualPathUtility.ToAbsolute(absolutePath);
        }

        public string GetIcon(ResourceType type, string resourceName, ImageResolution resolution, params object[] formatParameters)
        {
            // Two-step lookup: resourceName.Icon gives the name of an image resource, which is
            // then read from the GifSizedByResolution resources.
            var iconResourceName = GetResourceString(type, resourceName, ".Icon");
            if (string.IsNullOrEmpty(iconResourceName))
            {
                return "";
            }
            var gifPath = GetResourceString(ResourceType.GifSizedByResolution, iconResourceName, "", formatParameters);
            if (string.IsNullOrEmpty(gifPath))
            {
                return "";
            }
            // Unlike GetImage, the resolution is always formatted into the path, including None.
            gifPath = string.Format(gifPath, (int)resolution);

            var absolutePath = UrlUtils.GetImagePath(gifPath);
            return VirtualPathUtility.ToAbsolute(absolutePath);
        }

        public string GetText(ResourceType type, string resourceName, params object[] formatParameters)
        {
            var text = GetResourceString(type, resourceName, ".Text", formatParameters);
            return text;
        }

        public string GetToolTip(ResourceType type, string resourceName, params object[] formatParameters)
        {
            var text = GetResourceString(type, resourceName, ".ToolTip", formatParameters);
            return text;
        }

        public string GetUrl(ResourceType type, string resourceName, params object[] formatParameters)
        {
            var text = GetResourceString(type, resourceName, ".Url", formatParameters);
            return text;
        }

        private static string GetResourceString(ResourceType type, string resourceName, params object[] formatParameters)
        {
            // A null lookup result skips formatting and is returned as null. Formatting only
            // happens when parameters are passed, so braces in a resource read without parameters
            // are left untouched.
            var resourceString = (string)HttpContext.GetGlobalResourceObject(ResourceUtils.GetResourceClass(type), resourceName);
            if (formatParameters.Length > 0)
            {
                resourceString = resourceString == null ? resourceString : string.Format(resourceString, formatParameters);
            }
            return resourceString;
        }

        private static string GetResourceString(ResourceType type, string resourceName, string resourceNameSuffix, params object[] formatParameters)
        {
            // Joins name and suffix. For example, 'Save' and '.Text' read the resource
            // 'Save.Text'.
            var longResourceName = resourceName + resourceNameSuffix;
            return GetResourceString(type, longResourceName, formatParameters);
        }

        /// <summary>
        /// Boxes the parsed key so the caller can cast it to TKey. Only int and string keys work;
        /// any other TKey throws, and int keys throw on non-numeric text.
        /// </summary>
        private static object ParseKey<T>(string key)
        {
            if (typeof(T) == typeof(int))
            {
                return int.Parse(key);
            }
            if (typeof(T) == typeof(string))
            {
                return key;
            }
            throw new Exception("Method expect types of int or string only, but was called with: " + typeof(T));
        }

    }
}
